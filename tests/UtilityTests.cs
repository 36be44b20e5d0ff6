using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class UtilityTests
    {
        const string Settings = @"Software\SHARP\SUBLCD\Settings";

        [Fact]
        public void Start_LoadsConfigDefaults_WritesThemOnFirstRun_AndFillsTheHomeList()
        {
            using (var u = new Utility())
            {
                u.Drive("UtilityTests.Start_InForm");
                Assert.Contains("Home: 手書き文字パッド,電卓,お絵かき", u.Stdout);
                Assert.Equal("100", u.Value(false, Settings, "SubLcdBrightness"));
                Assert.Equal("10", u.Value(false, Settings, "SlideShowInterval"));
                Assert.Equal("0", u.Value(false, Settings, "ThemeItem"));
                Assert.Equal("3", u.Value(false, Settings + @"\Home", "AppListID_Count"));
            }
        }

        public static void Start_InForm(Form f)
        {
            var home = Utility.Field<ListView>(f, "listView_Home");
            System.Console.WriteLine("Home: " + string.Join(",", home.Items.Cast<ListViewItem>().Select(i => i.Text)));
            Assert.Equal(5 + 1, Utility.Field<ComboBox>(f, "comboBox_wall").Items.Count);
            Assert.Equal(4, Utility.Field<ComboBox>(f, "comboBox_chara").Items.Count);
            Assert.Equal(8, Utility.Field<TrackBar>(f, "trackBar_Brightness").Value);
        }
    }
}
