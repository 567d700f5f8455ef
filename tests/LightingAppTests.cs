using System.Collections.Generic;
using Mystic_Light;
using Xunit;

namespace Tests
{
    // The lighting app's view model, as the window's device and style lists bind to it.
    public class LightingAppTests
    {
        [Fact]
        public void ViewModel_TellsTheBoundListsOfEachChange()
        {
            var model = new ViewModel();
            var changed = new List<string>();
            model.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            model.DeviceList = new List<string> { "JRAINBOW1" };
            model.DeviceSelectIndex = 0;
            model.StyleList = new List<string> { "Rainbow" };
            model.StyleSelectIndex = 0;
            model.LightSpeed = 2;
            model.Brightness = 3;
            Assert.Equal(new[] { "DeviceList", "DeviceSelectIndex", "StyleList", "StyleSelectIndex", "LightSpeed", "Brightness" }, changed);
        }
    }
}
