namespace G95Driver.Cmd
{
    /// <summary>
    /// The type of the connected mouse, set by the HID layer when it opens one.
    /// </summary>
    public class DeciveClass
    {
        public enum DeciveType { NoDecive, MG635U, MG635U_A }

        public static DeciveClass MyMouseDecive = new DeciveClass();

        public DeciveType _DeciveType = DeciveType.NoDecive;
    }
}
