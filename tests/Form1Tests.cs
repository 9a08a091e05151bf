using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BMS_SE;
using Xunit;

public class Form1Tests
{
    static object Member(Form1 form, string name)
    {
        return typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }

    static object Call(Form1 form, string name, params object[] args)
    {
        return typeof(Form1).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
    }

    static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "bms_se_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static Form1 ShownIn(string current_dir)
    {
        Directory.SetCurrentDirectory(current_dir);
        Form1 form = new Form1();
        form.Show();
        return form;
    }

    [Fact]
    public void Start_without_a_game_at_the_default_path_leaves_apply_and_restore_disabled()
    {
        Form1 form = ShownIn(NewFolder());

        Assert.False(((Button)Member(form, "button3")).Enabled);
        Assert.False(((Button)Member(form, "button2")).Enabled);
        Assert.Empty(((ListBox)Member(form, "listBox1")).Items);
        form.Close();
    }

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
        if (steam_inf != null)
        {
            Directory.CreateDirectory(dir);
        }
        if (!string.IsNullOrEmpty(steam_inf))
        {
            File.WriteAllText(Path.Combine(dir, "steam.inf"), steam_inf);
        }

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
        timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
        timer.Start();

        Call(form, "button1_Click", null, EventArgs.Empty);
        timer.Stop();

        Assert.Equal(1, ((ListBox)Member(form, "listBox1")).Items.Count);
        Assert.True(((Button)Member(form, "button3")).Enabled);
        Assert.False(((Button)Member(form, "button1")).Enabled);
        form.Close();
    }
}
