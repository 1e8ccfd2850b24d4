/*
 * Loads the shipped language and key tables straight from the output folder and checks the shape
 * that the program's indexed lookups rely on.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace G95Driver.Tests
{
    /// <summary>
    /// The shipped tables as MyXml reads them: every child of the language root is one index, and
    /// table.xml is one row of CODE_00 to CODE_FF.
    /// </summary>
    public class DataFileTests
    {
        private static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "DataFile", "LanguageFile");

        [Theory]
        [InlineData("Chinese")]
        [InlineData("English")]
        public void LanguageTableHoldsEveryIndexAndTellsDownFromUp(string language)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Folder, language + ".xml"));
            // Each child of the root element is one text, in document order, so texts[i] is index
            // i of the language table.
            string[] texts = doc.SelectSingleNode("//" + language).ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).ToArray();
            Assert.Equal(151, texts.Length);
            // Appending a colon makes this fail when text 104 equals text 103 or ends with it; the
            // two are the choices MacroEdit offers for key and button steps.
            Assert.DoesNotContain(texts[103] + ":", texts[104] + ":");
            Assert.NotEqual("", texts[99]);
            Assert.NotEqual("", texts[150]);
        }

        [Fact]
        public void KeyTableHasOneRowWithEveryKeyCode()
        {
            DataSet set = new DataSet();
            set.ReadXml(Path.Combine(Folder, "table.xml"));
            DataTable table = set.Tables[0];
            Assert.Equal(1, table.Rows.Count);
            for (int code = 0; code < 256; code++)
            {
                // X2 gives two upper-case hex digits, so code 65 reads column CODE_41.
                Assert.NotEqual("", table.Rows[0]["CODE_" + code.ToString("X2")].ToString());
            }
            Assert.Equal("A", table.Rows[0]["CODE_41"]);
        }
    }
}
