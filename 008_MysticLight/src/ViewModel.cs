/*
 * Holds the state a data-bound view reads and writes for lighting: device and style name lists
 * with their selected indexes, a system-setting flag, a rainbow-mode flag, speed and brightness.
 * Each property setter stores the value and then raises PropertyChanged with that property's own
 * name, so bound controls refresh. Setters do no range or equality checks, so the event fires even
 * when the value is unchanged.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Mystic_Light
{
    public class ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Both lists start empty rather than null, so bound controls show zero items until a
        /// setter replaces the list.
        /// </summary>
        List<string> deviceList = new List<string>();
        List<string> styleList = new List<string>();

        private bool systemSetting;
        public bool SystemSetting
        {
            get { return systemSetting; }
            set {
                systemSetting = value;
                OnPropertyChanged("SystemSetting");
            }
        }

        private int lightSpeed;

        public int LightSpeed
        {
            get { return lightSpeed; }
            set {
                lightSpeed = value;
                OnPropertyChanged("LightSpeed");
            }
        }

        private int brightness;

        public int Brightness
        {
            get { return brightness; }
            set {
                brightness = value;
                OnPropertyChanged("Brightness");
            }
        }

        private bool rainbow_Mode_checked;

        public bool Rainbow_Mode_checked
        {
            get { return rainbow_Mode_checked; }
            set
            {
                rainbow_Mode_checked = value;
                OnPropertyChanged("Rainbow_Mode_checked");
            }
        }

        public ViewModel()
        {
            Init();
        }

        private void Init()
        {
        }

        /// <summary>
        /// Only assigning a new list raises the event. Adding items to the returned list notifies
        /// nothing.
        /// </summary>
        public List<string> DeviceList
        {
            
            get { return deviceList; }
            set { deviceList = value;
                OnPropertyChanged("DeviceList");
            }
        }

        /// <summary>
        /// Defaults to 0, which points at the first item even while DeviceList is empty.
        /// </summary>
        private int deviceSelectIndex;

        public int DeviceSelectIndex
        {
            get { return deviceSelectIndex; }
            set
            {
                deviceSelectIndex = value;
                OnPropertyChanged("DeviceSelectIndex");
            }
        }

        public List<string> StyleList
        {
            get { return styleList; }
            set {
                styleList = value;
                OnPropertyChanged("StyleList");
            }
        }

        private int styleSelectIndex;

        public int StyleSelectIndex
        {
            get { return styleSelectIndex; }
            set {
                styleSelectIndex = value;
                OnPropertyChanged("StyleSelectIndex");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising when no handler is attached, such as before a view has
        /// bound.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }

        }

    }



}
