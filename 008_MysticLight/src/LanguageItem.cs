/*
 * Pairs a display name with a numeric language identifier for language selection lists.
 */
namespace Mystic_Light
{
    public class LanguageItem
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public LanguageItem(string name, uint id)
        {
            Id = id;
            Name = name;
        }
    }
}
