/*
 * Checks text lookup through both entry points. Keys map to table strings, a backslash-n in a
 * table entry comes back as Environment.NewLine, and a key the table lacks yields the key text
 * itself rather than null or an empty string, so a missing entry still shows readable text.
 */
using System;
using LocalizeExtension;
using PrileZa.WPF.Localization;
using Xunit;

namespace TrackerTests
{
    public class LocalizeExtensionTests
    {
        [Fact]
        public void LocTextGivesTheTableText()
        {
            Assert.Equal("Tracks", LocalizedObjectOperation.LocText("FileTransfer_Tracks"));
            Assert.Equal("The time zone could not be found", LocalizationData.GetLocalizedString("Timeshift3"));
        }

        [Fact]
        public void BackslashNInTheTableBecomesALineBreak()
        {
            Assert.Equal("A new version of Tracker is available." + Environment.NewLine + "Do you want to download and install it now?",
                LocalizationData.GetLocalizedString("AppUpgradeAvailable1"));
        }

        [Fact]
        public void AKeyTheTableLacksGivesTheKey()
        {
            // A missing key returns the same text as the key.
            Assert.Equal("No_Such_Key", LocalizedObjectOperation.LocText("No_Such_Key"));
        }
    }
}
