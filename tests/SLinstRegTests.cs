/*
 * Runs the registry installer as a separate process inside a Run, which gives each test its own
 * registry and folder, then reads back the keys and values it wrote and the install.dat list it
 * leaves in that folder. The first argument of Value, SubKeys and KeyExists picks the hive: true
 * for LocalMachine, which a trailing /CU leaves alone, and false for CurrentUser. Exit code 0
 * means done, 1 bad arguments and 2 a tab out of range.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class SLinstRegTests
    {
        static readonly string Exe = Run.Exe("002_SLinstReg", "SLinstReg.exe");
        /// <summary>
        /// Tab 0 writes under Home, tab 1 under Jisho and tab 2 under Game, as the tests below
        /// show.
        /// </summary>
        const string Home = @"Software\SHARP\SUBLCD\Settings\Home";
        const string Game = @"Software\SHARP\SUBLCD\Settings\Game";

        /// <summary>
        /// The icon path is built from the name, so "Chess" gives /icons/Chess.png; an empty cu
        /// makes the program write both hives.
        /// </summary>
        static int Install(Run r, string tab, string name, string exe, string cu = "") =>
            r.Exec(Exe, $"/install \"{r.Dir}\" {tab} {name} {exe} /icons/{name}.png {cu}");

        [Fact]
        public void Install_WritesNewEntryInBothHives_AndRecordsTheKeys()
        {
            using (var r = new Run())
            {
                Assert.Equal(0, Install(r, "2", "Chess", "/opt/chess.exe"));
                // Each hive gets the same entry: key App00, count 1, the path wrapped in quotes
                // and AppAddition 1.
                foreach (bool lm in new[] { true, false })
                {
                    Assert.Equal("1", r.Value(lm, Game, "AppListID_Count"));
                    Assert.Equal("Chess", r.Value(lm, Game + @"\App00", "AppName"));
                    Assert.Equal("\"/opt/chess.exe\"", r.Value(lm, Game + @"\App00", "AppPath"));
                    Assert.Equal("/icons/Chess.png", r.Value(lm, Game + @"\App00", "AppIcon"));
                    Assert.Equal("1", r.Value(lm, Game + @"\App00", "AppAddition"));
                }
                // Each written key is recorded as hive:key, with 0 for LocalMachine listed before
                // 1 for CurrentUser.
                Assert.Equal(new[] { @"0:" + Game + @"\App00", @"1:" + Game + @"\App00" },
                             File.ReadAllLines(Path.Combine(r.Dir, "install.dat")));
            }
        }

        [Fact]
        public void Reinstall_RefreshesTheEntryInPlace()
        {
            using (var r = new Run())
            {
                Install(r, "0", "Old", "/opt/a.exe");
                // The same exe path rewrites App00 in place instead of adding App01, so the count
                // stays 1 and only the name changes; subkey names come back in lower case.
                Assert.Equal(0, Install(r, "0", "New", "/opt/a.exe"));
                Assert.Equal(new[] { "app00" }, r.SubKeys(false, Home));
                Assert.Equal("1", r.Value(false, Home, "AppListID_Count"));
                Assert.Equal("New", r.Value(true, Home + @"\App00", "AppName"));
            }
        }

        [Fact]
        public void InstallWithCU_LeavesLocalMachineAlone()
        {
            using (var r = new Run())
            {
                Assert.Equal(0, Install(r, "1", "Dict", "/opt/d.exe", "/CU"));
                Assert.False(r.KeyExists(true, @"Software\SHARP\SUBLCD\Settings\Jisho"));
                Assert.Equal("Dict", r.Value(false, @"Software\SHARP\SUBLCD\Settings\Jisho\App00", "AppName"));
                Assert.Equal(new[] { @"1:Software\SHARP\SUBLCD\Settings\Jisho\App00" }, File.ReadAllLines(Path.Combine(r.Dir, "install.dat")));
            }
        }

        [Fact]
        public void Uninstall_MovesTheLastKeyIntoTheFreedName_AndRenumbers()
        {
            using (var r = new Run())
            {
                Install(r, "0", "A", "/opt/a.exe");
                Install(r, "0", "B", "/opt/b.exe");
                Install(r, "0", "C", "/opt/c.exe");
                // At this point A sits in App00, B in App01 and C in App02, so in CurrentUser the
                // last key, C, moves into the freed App01.
                r.Exec(Exe, "/uninstall 0 /opt/b.exe /CU"); // CurrentUser only: LocalMachine keeps three
                Assert.Equal("3", r.Value(true, Home, "AppListID_Count"));

                // Removing A frees App00, and the last key, App02 holding C, is renamed into it;
                // no key shifts down by one.
                Assert.Equal(0, r.Exec(Exe, "/uninstall 0 /opt/a.exe"));
                Assert.Equal("2", r.Value(true, Home, "AppListID_Count"));
                Assert.Equal(new[] { "app00", "app01" }, r.SubKeys(true, Home));
                Assert.Equal("C", r.Value(true, Home + @"\App00", "AppName"));
                // AppID follows the remaining install order rather than the key names: B,
                // installed before C, gets 0 and C gets 1.
                Assert.Equal("1", r.Value(true, Home + @"\App00", "AppID"));
                Assert.Equal("B", r.Value(true, Home + @"\App01", "AppName"));
                Assert.Equal("0", r.Value(true, Home + @"\App01", "AppID"));

                // CurrentUser held A in App00 and C in App01, so C moves into App00 and its
                // AppOrder becomes 0.
                Assert.Equal("1", r.Value(false, Home, "AppListID_Count"));
                Assert.Equal(new[] { "app00" }, r.SubKeys(false, Home));
                Assert.Equal("C", r.Value(false, Home + @"\App00", "AppName"));
                Assert.Equal("0", r.Value(false, Home + @"\App00", "AppOrder"));
            }
        }

        [Fact]
        public void Uninstall_AdjustsLastApp()
        {
            using (var r = new Run())
            {
                Install(r, "0", "A", "/opt/a.exe", "/CU");
                Install(r, "0", "B", "/opt/b.exe", "/CU");
                r.SetValue(false, Home, "LastApp", 1);
                // LastApp 1 drops to 0 when the entry before it goes, and the value is removed
                // once its own entry goes.
                r.Exec(Exe, "/uninstall 0 /opt/a.exe /CU");
                Assert.Equal("0", r.Value(false, Home, "LastApp"));
                r.Exec(Exe, "/uninstall 0 /opt/b.exe /CU");
                Assert.Null(r.Value(false, Home, "LastApp"));
            }
        }

        [Fact]
        public void WrongArguments_GiveArgsError_AndTabOutOfRange_GivesTabIdError()
        {
            using (var r = new Run())
            {
                // Only four arguments after /install, or the unknown verb /remove, give 1; tabs 3
                // and 5 give 2.
                Assert.Equal(1, r.Exec(Exe, "/install a 0 b c"));
                Assert.Equal(1, r.Exec(Exe, "/remove 0 /opt/a.exe"));
                Assert.Equal(2, Install(r, "3", "X", "/opt/x.exe"));
                Assert.Equal(2, r.Exec(Exe, "/uninstall 5 /opt/x.exe"));
                // No failed run leaves a key behind in CurrentUser.
                Assert.False(r.KeyExists(false, @"Software\SHARP"));
            }
        }
    }
}
