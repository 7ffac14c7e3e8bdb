/*
 * Checks that XmlUtils writes and reads attributes the same way whatever the thread's culture,
 * including empty arrays and a missing attribute's default.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Xml;
using Seldelio.Valmemex.Framework;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    public class XmlUtilsTests
    {
        [Fact]
        public void AttributesRoundTripWhateverTheMachineCulture()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so any formatting that depends on the
            // culture would show up in the float and the date.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement node = doc.CreateElement("Item");
                DateTime date = new DateTime(2024, 3, 4, 5, 6, 7);
                XmlUtils.AddXmlAttributeDateTime(doc, node.Attributes, "date", date);
                XmlUtils.AddXmlAttributeFloat(doc, node.Attributes, "f", 1.5f);
                XmlUtils.AddXmlAttributeIntArray(doc, node.Attributes, "a", new int[] { 1, -2, 3 });
                // Empty arrays are written too, and they must read back as empty arrays, not as
                // null or as one element.
                XmlUtils.AddXmlAttributeIntArray(doc, node.Attributes, "none", new int[0]);
                XmlUtils.AddXmlAttributeUShortArray(doc, node.Attributes, "noUShorts", new ushort[0]);

                // The date is expected in en-US form, even though the current culture is de-DE.
                Assert.Equal(date.ToString(new CultureInfo("en-US")), node.GetAttribute("date"));
                // Reading under fr-FR, a culture different from the one used for writing, shows
                // that parsing does not depend on the culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                Assert.Equal(date, XmlUtils.GetXmlAttributeDateTime(node.Attributes, "date", DateTime.MinValue));
                Assert.Equal(1.5f, XmlUtils.GetXmlAttributeFloat(node.Attributes, "f", 0f));
                Assert.Equal(new int[] { 1, -2, 3 }, XmlUtils.GetXmlAttributeIntArray(node.Attributes, "a"));
                Assert.Empty(XmlUtils.GetXmlAttributeIntArray(node.Attributes, "none"));
                Assert.Empty(XmlUtils.GetXmlAttributeUShortArray(node.Attributes, "noUShorts"));
                // An attribute that is absent returns the default passed in, here 7.
                Assert.Equal(7, XmlUtils.GetXmlAttributeInt(node.Attributes, "missing", 7));
            }
            finally
            {
                // Restored so the changed culture does not carry over to other tests run on this
                // thread.
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}
