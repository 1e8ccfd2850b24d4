/*
 * Runs hand-built steps through SendingDataClass.MacroItemToBuff and pins the byte format. A short
 * step is half its delay, with 0x80 set for a release, then its code. Long delays add a flag byte
 * and four delay bytes. Two zero bytes end the list in a 256-byte buffer.
 */
using System.Collections.ObjectModel;
using System.Linq;
using G95Driver;
using G95Driver.Cmd;
using Xunit;

namespace G95Driver.Tests
{
    public class MacroEncoderTests
    {
        private static Macro MacroOf(params LayerItem[] steps)
        {
            return new Macro { MacroItemData = new MacroDatas(new ObservableCollection<LayerItem>(steps)) };
        }

        [Fact]
        public void KeyPressAndReleaseEncodeAsHalvedDelayAndUsageId()
        {
            byte[] buff = SendingDataClass.MacroItemToBuff(MacroOf(
                new LayerItem { EventType = LayerItem.KeyDown, KeyValue = 0x41, Delay = 100 },
                new LayerItem { EventType = LayerItem.KeyUp, KeyValue = 0x41, Delay = 100 }));
            // Delay 100 halves to 50, the release sends 50 | 0x80, and key code 0x41 goes out as
            // 0x04.
            Assert.Equal(new byte[] { 50, 0x04, 50 | 0x80, 0x04, 0, 0 }, buff[..6]);
            Assert.Equal(256, buff.Length);
        }

        [Fact]
        public void LongDelaysUseTheFlagByteAndFourDelayBytes()
        {
            byte[] buff = SendingDataClass.MacroItemToBuff(MacroOf(
                new LayerItem { EventType = LayerItem.KeyDown, KeyValue = 0x0D, Delay = 1000 },
                new LayerItem { EventType = LayerItem.KeyUp, KeyValue = 0x0D, Delay = 255 }));
            // Delay 1000 gives flag 0x01, key 0x28, then 0, 1 and 500 as 0x01F4. Delay 255 already
            // takes the long form, with 127 last.
            Assert.Equal(new byte[] { 0x01, 0x28, 0, 1, 0x01, 0xF4, 0x81, 0x28, 0, 1, 0, 127, 0, 0 }, buff[..14]);
        }

        [Fact]
        public void MouseWheelAndPositionStepsAndSkippedTypes()
        {
            LayerItem shortStep = new LayerItem { EventType = LayerItem.MouseDown, KeyValue = Comconst.ML, Delay = 4 };
            byte[] buff = SendingDataClass.MacroItemToBuff(MacroOf(
                shortStep,
                new LayerItem { EventType = LayerItem.MouseUp, KeyValue = Comconst.ML, Delay = 20 },
                new LayerItem { EventType = LayerItem.MousewheelDown, KeyValue = Comconst.WheelDown, Delay = 20 },
                new LayerItem { EventType = LayerItem.MouseMoveNow, Delay = 20 },
                new LayerItem { EventType = LayerItem.MouseMoveWithPoint, PointX = 300, PointY = 20, Delay = 20 },
                new LayerItem { EventType = LayerItem.MouseMoveWithPoint, PointX = 1, PointY = 2, Delay = 600 }));
            // Delay 4 is raised to 10 and sent as 5, and the MouseMoveNow step adds no bytes. A
            // position step is its delay, 0xFF, then X and Y as two big-endian bytes each (300 is
            // 0x012C). With delay 600 it becomes flag, 0xFF, X, Y, then 0, 1 and 300.
            byte[] expected =
            {
                5, 0xF0, 10 | 0x80, 0xF0, 10, 0xF7,
                10, 0xFF, 0x01, 0x2C, 0x00, 0x14,
                0x01, 0xFF, 0, 1, 0, 2, 0, 1, 0x01, 0x2C,
                0, 0,
            };
            Assert.Equal(expected, buff[..expected.Length]);
            Assert.All(buff.Skip(expected.Length), b => Assert.Equal(0, b));
            // The raise to 10 is written back to the step itself.
            Assert.Equal(10, shortStep.Delay);
        }

        [Fact]
        public void StepsBeyondTheBufferAreDroppedWholeAndTheTerminatorKept()
        {
            // 130 two-byte steps would need 260 bytes. 127 of them fill bytes 0 to 253, the rest
            // are dropped, and the last two bytes stay 0, 0.
            LayerItem[] steps = Enumerable.Range(0, 130)
                .Select(i => new LayerItem { EventType = LayerItem.KeyDown, KeyValue = 0x41, Delay = 100 }).ToArray();
            byte[] buff = SendingDataClass.MacroItemToBuff(MacroOf(steps));
            Assert.Equal(256, buff.Length);
            Assert.Equal(new byte[] { 50, 0x04 }, buff[252..254]);
            Assert.Equal(new byte[] { 0, 0 }, buff[254..]);
        }

        [Fact]
        public void LightPacketKeepsCustomFrameAndCustomColourApart()
        {
            byte[] packet = new byte[48];
            // Mode, custom frame and custom colour index come from bytes 17, 20 and 23, each set
            // to a different value so that a mix-up shows.
            packet[17] = 4;
            packet[20] = 30;
            packet[23] = 5;
            LightSetting light = new LightSetting(packet);
            Assert.Equal(LightSetting.LightMode.用户自定义, light.Mode);
            Assert.Equal(30, light.customerFrame);
            Assert.Equal(5, light.CustomizeColorIndex);
        }

        [Fact]
        public void LongDelayKeepsTheLow16BitsOfHalfTheSpan()
        {
            Assert.Equal(new byte[] { 0, 1, 0x01, 0xF4 }, SendingDataClass.ChangeLongDelayTime(1000));
            // 131074 halves to 65537, which is 0x10001; only 0x0001 survives after the fixed 0, 1.
            Assert.Equal(new byte[] { 0, 1, 0x00, 0x01 }, SendingDataClass.ChangeLongDelayTime(131074));
        }

        [Fact]
        public void EveryDpiSliderPositionSurvivesCodeAndBack()
        {
            for (int pos = 0; pos <= 60; pos++)
            {
                Assert.Equal(pos, FunctionClass.MG635UADPIDictionary[(byte)FunctionClass.MG635UAChangeDpiData(pos)]);
            }
            Assert.Equal(new[] { 9, 18, 27, 36, 72, 135 }, new[] { 2, 6, 10, 14, 30, 58 }.Select(FunctionClass.MG635UAChangeDpiData));
        }
    }
}
