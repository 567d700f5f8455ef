namespace PellaTia
{
    /// <summary>
    /// One LED part of the PC: the shared part record of SyncData under the name that the
    /// lighting parts use.
    /// </summary>
    public class PartItem : SyncData.DataBase.PartItem
    {
    }
}
