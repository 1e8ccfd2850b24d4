namespace G95Driver.Cmd
{
    /// <summary>
    /// The type of the connected mouse, set by the HID layer when it opens one.
    /// </summary>
    public class DeviceClass
    {
        public enum DeviceType { NoDecive, MG635U, MG635U_A }

        public static DeviceClass MyMouseDevice = new DeviceClass();

        public DeviceType _DeviceType = DeviceType.NoDecive;
    }
}
