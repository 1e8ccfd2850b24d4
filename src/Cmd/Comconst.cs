namespace G95Driver.Cmd
{
    /// <summary>
    /// Key bytes of mouse-button and wheel steps in the macro stream. They lie above the keyboard
    /// usage IDs that keyASCII gives, below the position marker 0xFF.
    /// </summary>
    public static class Comconst
    {
        public const int ML = 0xF0;
        public const int MR = 0xF1;
        public const int MM = 0xF2;
        public const int MB = 0xF3;
        public const int MF = 0xF4;
        public const int MC = 0xF5;
        public const int Wheel = 0xF6;
        public const int WheelDown = 0xF7;
        public const int UPKEYDIR = 0xF8;
        public const int DOWNKEYDIR = 0xF9;
    }
}
