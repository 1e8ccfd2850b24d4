/*
 * Builds one lighting configuration from a byte array: either a device reply read at offsets 17 to
 * 47, or a saved configuration read at offsets 27 to 54. Each constructor maps the raw mode byte
 * to a LightMode value and copies the frame, brightness and color bytes into properties. Only
 * ModeIndex raises PropertyChanged.
 */
using System;
using System.ComponentModel;

namespace G95Driver.Cmd
{
    public class LightSetting : INotifyPropertyChanged
    {
        private int modeIndex = 0;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged is null while nothing is subscribed, so the check skips raising the
        /// event in that case.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The declared values are not the raw mode bytes: both constructors map byte 0 to 常亮, 1 to
        /// 呼吸, 2 to 七彩循环, 3 to 关闭 and 4 to 用户自定义.
        /// </summary>
        public enum LightMode : int
        { 
        关闭=0,
        常亮=1,
        呼吸=2,
        七彩循环=3,
        用户自定义=4
        }

        public LightMode Mode { get; set; }

        /// <summary>
        /// Holds the raw mode byte, not the numeric value of Mode. Setting it notifies listeners,
        /// while setting Mode does not.
        /// </summary>
        public int ModeIndex
        {
            set { this.modeIndex = value;
            OnPropertyChanged("ModeIndex");
            }
            get { return this.modeIndex; }

        }
        private int breatherFrameIndex;
        private int lightBreatherIndex;
        private int colorCycleFrameIndex;

        public int BreatherFrameIndex
        {
            set { breatherFrameIndex=value; }
            get { return breatherFrameIndex; }
        }

        public int LightBreatherIndex
        {
            set { this.lightBreatherIndex = value; }
            get { return this.lightBreatherIndex; }
        }

        public int ColorCycleFrameIndex
        {
            get { return this.colorCycleFrameIndex; }
            set { this.colorCycleFrameIndex = value; }
        }
        public int ColorIndex { get; set; }
        public int LightBreather { get; set; }
        public byte[] ColorBuff { get; set; }
        public int BreatherFrame { get; set; }
        public int ColorCycleFrame { get; set; }
        public int customerFrame { get; set; }
        public int CustomizeColorIndex { get; set; }

        public LightSetting()
        { 
        
        }
        /// <summary>
        /// 设置 数据报的读取
        /// </summary>
        public LightSetting(byte[] outbyte)
        {

            // The array needs at least 48 bytes, because the color copy reads offsets 24 to 47; a
            // shorter array throws.
            this.ModeIndex = outbyte[17];
            // A mode byte above 4 matches no branch, so Mode keeps its default 关闭 while ModeIndex
            // keeps the raw byte.
            if (this.ModeIndex == 0)
            {
                this.Mode = LightMode.常亮;
            }
            else if (this.ModeIndex == 1)
            {
                this.Mode = LightMode.呼吸;
            }
            else if (this.ModeIndex == 2)
            {
                this.Mode = LightMode.七彩循环;
            }
            else if (this.ModeIndex == 3)
            {
                this.Mode = LightMode.关闭;
            }
            else if (this.ModeIndex == 4)
            {
                this.Mode = LightMode.用户自定义;
            }
            this.BreatherFrame = outbyte[18];
            this.ColorCycleFrame = outbyte[19];
            this.customerFrame = outbyte[20];
            this.ColorIndex = outbyte[21];
            this.LightBreather = outbyte[22];
            this.CustomizeColorIndex = outbyte[23];
            int byteLen = 24;
            this.ColorBuff = new byte[byteLen];
            // ColorBuff is a new 24-byte copy, so later writes to outbyte do not reach it.
            Array.Copy(outbyte, 24, this.ColorBuff, 0, byteLen);


            //设置下拉框数据

            switch(this.BreatherFrame)
            {
                // Frame values 40, 30 and 15 select dropdown positions 0, 1 and 2. Any other value
                // leaves BreatherFrameIndex at 0, the same as 40.
                case 15:this.BreatherFrameIndex=2;
                    break;
                case 30:this.BreatherFrameIndex=1;
                    break;
                case 40:this.BreatherFrameIndex=0;
                    break;
                default:break;
            
            }

            switch (this.LightBreather)
            {
                // Brightness 50, 150 and 255 select positions 0, 1 and 2. For example, 150 gives
                // 1, and 100 leaves the index at 0.
                case 255:
                    this.LightBreatherIndex = 2;
                    break;
                case 150:
                    this.LightBreatherIndex = 1;
                    break;
                case 50:
                    this.LightBreatherIndex = 0;
                    break;
                default: break;
            
            }

            switch (this.ColorCycleFrame)
            {
                // This uses the same 40/30/15 table as the breather frame.
                case 15:
                    this.ColorCycleFrameIndex = 2;
                    break;
                case 30:
                    this.ColorCycleFrameIndex = 1;
                    break;
                case 40:
                    this.ColorCycleFrameIndex = 0;
                    break;
                default: break;

            }
            
        }
        /// <summary>
        /// 在读取配置文件直接赋值
        /// </summary>
        public LightSetting(byte[] outbyte,bool isLoad)
        {
            // The saved layout needs at least 55 bytes, because the color copy reads offsets 34 to
            // 54.
            if (outbyte[27] == 0)
            {
                this.Mode = LightMode.常亮;
            }
            else if (outbyte[27] == 1)
            {
                this.Mode = LightMode.呼吸;
            }

            else if (outbyte[27] == 2)
            {
                this.Mode = LightMode.七彩循环;
            }

            else if (outbyte[27] == 3)
            {
                this.Mode = LightMode.关闭;
            }
            else if (outbyte[27] == 4)
            {
                this.Mode = LightMode.用户自定义;
            }
            this.ModeIndex = outbyte[27];

            this.ColorIndex = outbyte[31];
            this.LightBreather = outbyte[32];
            this.CustomizeColorIndex = outbyte[33];

            // Only 21 color bytes are taken here, against 24 in the device-reply layout.
            int byteLen = 21;
            this.ColorBuff = new byte[byteLen];
            Array.Copy(outbyte, 34, this.ColorBuff, 0, byteLen);
            // This constructor never sets BreatherFrameIndex, LightBreatherIndex or
            // ColorCycleFrameIndex, so they stay 0 whatever these bytes hold.
            this.BreatherFrame = outbyte[28];
            this.ColorCycleFrame = outbyte[29];
            this.customerFrame = outbyte[30];
        }
    }
}
