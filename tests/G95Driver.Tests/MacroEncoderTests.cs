using System.Collections.ObjectModel;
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
            Assert.Equal(new byte[] { 50, 0x04, 50 | 0x80, 0x04, 0, 0 }, buff[..6]);
            Assert.Equal(256, buff.Length);
        }
    }
}
