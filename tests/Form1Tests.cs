/*
 * Tests Form1 from outside through reflection: they read private fields and call private click
 * handlers by name, so a renamed member fails at run time, not at build. Every test works in its
 * own new temporary folder. Tests that show the form first set the process-wide current directory,
 * and the Load test builds the default game path inside it. The Apply and Restore tests build a
 * game folder with FakeGame, set the form up with Accepted and call the handlers. They then
 * compare files byte for byte with the embedded resources, the swapped maps and the .bak copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BMS_SE;
using Xunit;

public class Form1Tests
{
    /// <summary>
    /// An unknown name makes GetField return null, and the GetValue call then throws
    /// NullReferenceException.
    /// </summary>
    static object Member(Form1 form, string name)
    {
        return typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }

    /// <summary>
    /// Returns the method's boxed result, or null for a void method; an exception thrown inside
    /// reaches the test wrapped in TargetInvocationException.
    /// </summary>
    static object Call(Form1 form, string name, params object[] args)
    {
        return typeof(Form1).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
    }

    static string NewFolder()
    {
        // The "N" format gives 32 hex digits without hyphens, so each call yields a fresh, empty
        // folder; the folders are never deleted.
        string dir = Path.Combine(Path.GetTempPath(), "bms_se_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static Form1 ShownIn(string current_dir)
    {
        // Set before construction, so whatever the form resolves while it is built or shown uses
        // this folder.
        Directory.SetCurrentDirectory(current_dir);
        Form1 form = new Form1();
        form.Show();
        return form;
    }

    [Fact]
    public void Start_without_a_game_at_the_default_path_leaves_apply_and_restore_disabled()
    {
        // A fresh folder holds nothing at the default path, so no game should be listed.
        Form1 form = ShownIn(NewFolder());

        Assert.False(((Button)Member(form, "button3")).Enabled);
        Assert.False(((Button)Member(form, "button2")).Enabled);
        Assert.Empty(((ListBox)Member(form, "listBox1")).Items);
        form.Close();
    }

    /// <summary>
    /// The second row needs the key to be found after another line and with spaces around the
    /// equals sign; the appID=220 row shows that the value itself is checked.
    /// </summary>
    [Theory]
    [InlineData("appID=218\r\n", true)]
    [InlineData("ClientVersion=1\r\nappID = 218\r\n", true)]
    [InlineData("appID=220\r\n", false)]
    [InlineData("", false)]
    [InlineData(null, false)]
    public void Folder_check_accepts_only_a_steam_inf_with_appID_218(string steam_inf, bool accepted)
    {
        // "" stands for a folder without steam.inf, null for a folder that does not exist.
        string dir = Path.Combine(NewFolder(), "game");
        // Only null leaves the folder uncreated.
        if (steam_inf != null)
        {
            Directory.CreateDirectory(dir);
        }
        if (!string.IsNullOrEmpty(steam_inf))
        {
            File.WriteAllText(Path.Combine(dir, "steam.inf"), steam_inf);
        }

        // The check runs on a form that is never shown, and its boxed bool is compared with the
        // expected value.
        Assert.Equal(accepted, Call(new Form1(), "check_bms_folder", dir));
    }

    [Fact]
    public void Load_finds_the_game_at_the_default_path_and_an_earlier_install()
    {
        // Under mono the drive-letter path and each file below it are tested for as one literal
        // name in the current folder, while a file below it is opened through folders: the test
        // makes both. File.Move gives a file such a literal name.
        Directory.SetCurrentDirectory(NewFolder());
        string game = @"C:\Program Files (x86)\Steam\steamapps\sourcemods\BMS";
        Directory.CreateDirectory(game);
        File.WriteAllText("steam.inf", "appID=218\r\n");
        File.Copy("steam.inf", "bak");
        File.Move("bak", game + @"\maps\bm_c0a0a.bsp.bak");
        File.Move("steam.inf", game + @"\steam.inf");
        Directory.CreateDirectory(game.Replace('\\', '/'));
        File.WriteAllText(game.Replace('\\', '/') + "/steam.inf", "appID=218\r\n");

        Form1 form = ShownIn(Directory.GetCurrentDirectory());

        // Two entries are expected: the game at the default path and the install marked by the
        // bm_c0a0a.bsp.bak file.
        Assert.Equal(2, ((ListBox)Member(form, "listBox1")).Items.Count);
        Assert.True(((Button)Member(form, "button3")).Enabled);
        Assert.True(((Button)Member(form, "button2")).Enabled);
        form.Close();
    }

    [Fact]
    public void Browse_accepts_a_game_folder_and_enables_apply()
    {
        string game = NewFolder();
        File.WriteAllText(Path.Combine(game, "steam.inf"), "appID=218\r\n");
        Form1 form = ShownIn(NewFolder());
        ((FolderBrowserDialog)Member(form, "folderBrowserDialog1")).SelectedPath = game;
        // The dialog is shut as soon as it opens, as if the user took the folder it shows.
        Timer timer = new Timer { Interval = 100 };
        // The Windows Forms timer ticks through the message loop that the modal dialog keeps
        // pumping, so while button1_Click waits on the dialog, each tick closes every open form
        // except the test form.
        timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
        timer.Start();

        Call(form, "button1_Click", null, EventArgs.Empty);
        // Stopped once the handler returns, so it cannot close forms later.
        timer.Stop();

        Assert.Single(((ListBox)Member(form, "listBox1")).Items);
        Assert.True(((Button)Member(form, "button3")).Enabled);
        Assert.False(((Button)Member(form, "button1")).Enabled);
        form.Close();
    }

    /// <summary>
    /// Both sides of a pair are 28 bytes plus the same word, e.g. 39 bytes each for the first pair,
    /// so an in-place swap keeps every map at 10,240 bytes.
    /// </summary>
    static readonly string[][] tram_paths =
    {
        new[] { "vo/inbound_tram/tram_01_goodmorning.wav", "NPC_Train.C0A0_TR_01_GOODMORNING_TEXTEX" },
        new[] { "vo/inbound_tram/tram_02_thetimeis.wav", "NPC_Train.C0A0_TR_02_THETIMEIS_TEXTEX" },
        new[] { "vo/inbound_tram/tram_03_thistrain.wav", "NPC_Train.C0A0_TR_03_THISTRAIN_TEXTEX" },
        new[] { "vo/inbound_tram/tram_04_ifyouhave.wav", "NPC_Train.C0A0_TR_04_IFYOUHAVE_TEXTEX" },
        new[] { "vo/inbound_tram/tram_05_dueto.wav", "NPC_Train.C0A0_TR_05_DUETO_TEXTEX" },
        new[] { "vo/inbound_tram/tram_06_pleasekeep.wav", "NPC_Train.C0A0_TR_06_PLEASEKEEP_TEXTEX" },
        new[] { "vo/inbound_tram/tram_07_areminder.wav", "NPC_Train.C0A0_TR_07_AREMINDER_TEXTEX" },
        new[] { "vo/inbound_tram/tram_08_doyou.wav", "NPC_Train.C0A0_TR_08_DOYOU_TEXTEX" },
        new[] { "vo/inbound_tram/tram_09_areminder.wav", "NPC_Train.C0A0_TR_09_AREMINDER_TEXTEX" },
        new[] { "vo/inbound_tram/tram_10_nowarriving01.wav", "NPC_Train.C0A0_TR_10_NOWARRIVING01_TEXTEX" },
    };

    /// <summary>
    /// The index of each map is also its seed for Map, so the three maps differ byte by byte.
    /// </summary>
    static readonly string[] maps = { "maps/bm_c0a0a.bsp", "maps/bm_c0a0b.bsp", "maps/bm_c0a0c.bsp" };

    /// <summary>
    /// Maps each file Apply writes, relative to the game folder, to the resource property holding
    /// its expected bytes; the two .dat files come from the properties with a trailing underscore.
    /// </summary>
    static readonly Dictionary<string, string> written = new Dictionary<string, string>
    {
        { "resource/closecaption_korean.dat", "closecaption_korean_" },
        { "resource/closecaption_korean.txt", "closecaption_korean" },
        { "resource/closecaption_koreana.dat", "closecaption_koreana_" },
        { "resource/closecaption_koreana.txt", "closecaption_koreana" },
        { "resource/bms_korean.txt", "bms_korean" },
        { "resource/bms_koreana.txt", "bms_koreana" },
        { "resource/credits_korean.txt", "credits_korean" },
        { "resource/credits_koreana.txt", "credits_koreana" },
        { "scripts/game_sounds_ambient_generic.txt", "game_sounds_ambient_generic" },
    };

    // A map of 10,240 bytes of every value, 0x80 and above included, with the ten tram paths
    // (the second across offset 4096); swapped, it holds the caption names instead.
    static byte[] Map(int seed, bool swapped)
    {
        // The byte cast wraps, so byte k is (seed + k) mod 256; with seed 1, byte 255 is 0.
        byte[] map = Enumerable.Range(seed, 10240).Select(i => (byte)i).ToArray();
        for (int i = 0; i < tram_paths.Length; i++)
        {
            byte[] name = System.Text.Encoding.ASCII.GetBytes(tram_paths[i][swapped ? 1 : 0]);
            // Names start at 200 + 600i and are at most 41 bytes, so they never overlap; the
            // second starts at 4080 instead, and its 37 bytes run to 4116.
            name.CopyTo(map, i == 1 ? 4080 : 200 + 600 * i);
        }
        return map;
    }

    // The game's stand-in: steam.inf, the three maps, and two of the files that Apply replaces.
    static Dictionary<string, byte[]> FakeGame(string game)
    {
        // Only these two of the written files get an original, so AssertOriginals checks a .bak
        // only for them and the maps.
        Dictionary<string, byte[]> originals = new Dictionary<string, byte[]>
        {
            { "resource/bms_korean.txt", new byte[] { 1, 2, 3 } },
            { "scripts/game_sounds_ambient_generic.txt", new byte[] { 4, 5 } },
        };
        for (int i = 0; i < maps.Length; i++)
        {
            // Seed i matches the one the tests later pass to Map(i, true).
            originals[maps[i]] = Map(i, false);
        }
        Directory.CreateDirectory(Path.Combine(game, "maps"));
        Directory.CreateDirectory(Path.Combine(game, "resource"));
        Directory.CreateDirectory(Path.Combine(game, "scripts"));
        File.WriteAllText(Path.Combine(game, "steam.inf"), "appID=218\r\n");
        foreach (KeyValuePair<string, byte[]> file in originals)
        {
            File.WriteAllBytes(Path.Combine(game, file.Key), file.Value);
        }
        return originals;
    }

    // Form1 as Browse leaves it once the folder is accepted.
    static Form1 Accepted(string game)
    {
        Form1 form = new Form1();
        // Sets the private work_dir directly and skips the dialog; the form is never shown, so its
        // Load event does not run.
        typeof(Form1).GetField("work_dir", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, game);
        return form;
    }

    static void Apply(Form1 form)
    {
        Call(form, "button3_Click", null, EventArgs.Empty);
    }

    static void AssertOriginals(string game, Dictionary<string, byte[]> originals, string suffix)
    {
        foreach (KeyValuePair<string, byte[]> file in originals)
        {
            // With suffix "" the live files are compared, and with ".bak" their backups.
            Assert.Equal(file.Value, File.ReadAllBytes(Path.Combine(game, file.Key + suffix)));
        }
    }

    [Fact]
    public void Apply_writes_the_resources_and_swaps_only_the_tram_paths_in_each_map()
    {
        string game = NewFolder();
        Dictionary<string, byte[]> originals = FakeGame(game);
        Form1 form = Accepted(game);

        Apply(form);

        // Resources is internal, so it is reached through the form's assembly at run time.
        Type resources = typeof(Form1).Assembly.GetType("BMS_SE.Properties.Resources");
        foreach (KeyValuePair<string, string> file in written)
        {
            object resource = resources.GetProperty(file.Value, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.Equal((byte[])resource, File.ReadAllBytes(Path.Combine(game, file.Key)));
        }
        for (int i = 0; i < maps.Length; i++)
        {
            // Each map must equal its original with every tram path replaced by its caption name
            // and every other byte unchanged.
            Assert.Equal(Map(i, true), File.ReadAllBytes(Path.Combine(game, maps[i])));
        }
        // Apply is expected to keep each original file, maps included, as a .bak beside it.
        AssertOriginals(game, originals, ".bak");
        Assert.True(((Button)Member(form, "button2")).Enabled);
    }

    [Fact]
    public void Restore_after_apply_puts_every_original_back_and_leaves_no_bak()
    {
        string game = NewFolder();
        Dictionary<string, byte[]> originals = FakeGame(game);
        Form1 form = Accepted(game);
        Apply(form);

        Call(form, "button2_Click", null, EventArgs.Empty);

        AssertOriginals(game, originals, "");
        // Restore must leave no backup behind in any subfolder.
        Assert.Empty(Directory.GetFiles(game, "*.bak", SearchOption.AllDirectories));
        Assert.False(((Button)Member(form, "button2")).Enabled);
    }

    [Fact]
    public void Apply_twice_keeps_the_untouched_originals_in_bak()
    {
        string game = NewFolder();
        Dictionary<string, byte[]> originals = FakeGame(game);
        Form1 form = Accepted(game);
        Apply(form);

        // The second run meets files that are already changed; the test requires the first backups
        // to survive rather than be overwritten with changed content.
        Apply(form);

        AssertOriginals(game, originals, ".bak");
    }
}
