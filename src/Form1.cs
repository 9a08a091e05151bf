/*
 * Lets the user pick a game folder, confirms it by reading appID 218 from its steam.inf, then
 * installs or rolls back a set of subtitle files there. Apply (button3) first restores any earlier
 * backups. It then backs up twelve working files as .bak copies. Nine of them are rewritten from
 * embedded resources, and three maps are rebuilt from their backups by in-place string swaps.
 * Restore (button2) copies each existing .bak back over its working file. The checked folder is
 * kept in work_dir, and the Apply and Restore buttons are enabled only after a check succeeds, so
 * both handlers can use that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using BMS_SE.Properties;
using System.Text.RegularExpressions;

namespace BMS_SE
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Game folder that passed check_bms_folder; set only on a successful check, which is also
        /// the only path that enables Apply, so the handlers that read it never see it unset.
        /// </summary>
        string work_dir;

        public Form1()
        {
            InitializeComponent();
        }


        private void button3_Click(object sender, EventArgs e)
        {
            // The order matters: restoring first removes every .bak, so the CopyTo calls in
            // patch_bms_se cannot fail on an existing backup. Running Apply twice therefore starts
            // each time from the original files rather than backing up already patched ones.
            remove_bms_se(work_dir);
            patch_bms_se(work_dir);

            // By now patch_bms_se has moved each map to its .bak and deleted the map, so
            // replace_bsp_node writes a fresh file from the untouched backup.
            replace_bsp_node(work_dir + @"\maps" + @"\bm_c0a0a.bsp.bak", work_dir + @"\maps" + @"\bm_c0a0a.bsp");
            listBox1.Items.Add("Progress - \"bm_c0a0a.bsp\" 파일의 노드를 재구성 했습니다.");
            replace_bsp_node(work_dir + @"\maps" + @"\bm_c0a0b.bsp.bak", work_dir + @"\maps" + @"\bm_c0a0b.bsp");
            listBox1.Items.Add("Progress - \"bm_c0a0b.bsp\" 파일의 노드를 재구성 했습니다.");
            replace_bsp_node(work_dir + @"\maps" + @"\bm_c0a0c.bsp.bak", work_dir + @"\maps" + @"\bm_c0a0c.bsp");
            listBox1.Items.Add("Progress - \"bm_c0a0c.bsp\" 파일의 노드를 재구성 했습니다.");

            // Backups now exist, so Restore becomes available; Apply stays enabled.
            button2.Enabled = true;

            toolStripStatusLabel1.Text = "대기";
            listBox1.Items.Add("Message - BMS Subtitle Enabler를 적용했습니다.");
            toolStripStatusLabel3.Text = "BMS Subtitle Enabler를 적용했습니다.";
        }

        private void button2_Click(object sender, EventArgs e)
        {
            toolStripStatusLabel1.Text = "작업중...";

            // Restore does the whole rollback; only files with a .bak are touched.
            remove_bms_se(work_dir);

            // Disabled because every .bak has just been consumed, leaving nothing to restore until
            // Apply runs again.
            button2.Enabled = false;

            toolStripStatusLabel1.Text = "대기";
            listBox1.Items.Add("Message - BMS Subtitle Enabler를 설치하기 이전으로 복구했습니다.");
            toolStripStatusLabel3.Text = "BMS Subtitle Enabler를 설치하기 이전으로 복구했습니다.";
        }


        /// <summary>
        /// Tries a fixed default install path at startup; on failure nothing is logged and the user
        /// must browse.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            DirectoryInfo bms_dir = new DirectoryInfo("C:\\Program Files (x86)\\Steam\\steamapps\\sourcemods\\BMS");

            if (check_bms_folder(bms_dir.ToString()))
            {
                work_dir = bms_dir.ToString();

                button1.Enabled = false;
                listBox1.Items.Add("Message - \"블랙메사:소스\"의 설치경로가 확인되었습니다.");
                toolStripStatusLabel3.Text = "\"블랙메사:소스\"의 설치경로가 확인되었습니다.";
                button3.Enabled = true;

                // The first map's backup serves as the marker of an earlier install, so Restore is
                // offered right away.
                FileInfo bsp_check_file = new FileInfo(bms_dir.ToString() + @"\maps" + @"\bm_c0a0a.bsp.bak");

                if (bsp_check_file.Exists)
                {
                    listBox1.Items.Add("Message - 이전에 BMS Subtitle Enabler를 설치한 내역이 있습니다.");
                    button2.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Same validation steps as Form1_Load, but it also reports a failed check.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.ShowDialog();
            // The label shows the picked path before it is checked. The dialog's result is not
            // read, so a cancel leaves the previous selection.
            label2.Text = folderBrowserDialog1.SelectedPath;

            // Empty only while no folder has ever been chosen; nothing else changes then.
            if (string.IsNullOrEmpty(folderBrowserDialog1.SelectedPath))
            {
                return;
            }

            DirectoryInfo bms_dir = new DirectoryInfo(folderBrowserDialog1.SelectedPath);

            if (check_bms_folder(bms_dir.ToString()))
            {
                work_dir = bms_dir.ToString();

                button1.Enabled = false;
                listBox1.Items.Add("Message - \"블랙메사:소스\"의 설치경로가 확인되었습니다.");
                toolStripStatusLabel3.Text = "\"블랙메사:소스\"의 설치경로가 확인되었습니다.";
                button3.Enabled = true;

                FileInfo bsp_check_file = new FileInfo(bms_dir.ToString() + @"\maps" + @"\bm_c0a0a.bsp.bak");

                if (bsp_check_file.Exists)
                {
                    listBox1.Items.Add("Notice - 이전에 BMS Subtitle Enabler를 설치한 내역이 있습니다.");
                    button2.Enabled = true;
                }
            }
            else
            {
                listBox1.Items.Add("Error - \"블랙메사:소스\"의 설치경로를 다시 확인하세요.");
                toolStripStatusLabel3.Text = "\"블랙메사:소스\"의 설치경로를 다시 확인하세요.";
            }
        }

        /// <summary>
        /// Copies sf to df as one page and swaps each sound_paths[i] for caption_names[i], which is
        /// just as long, so the map keeps its length. sf must exist and df should not, since
        /// OpenWrite keeps any bytes past the written length.
        /// </summary>
        private void replace_bsp_node(string sf, string df)
        {
            // Parallel arrays: the entry at index i in sound_paths is swapped for the entry at the
            // same index in caption_names, so the two lists must stay in the same order.
            string[] sound_paths = new string[10];
            string[] caption_names = new string[10];

            sound_paths[0] = @"vo/inbound_tram/tram_01_goodmorning.wav";
            sound_paths[1] = @"vo/inbound_tram/tram_02_thetimeis.wav";
            sound_paths[2] = @"vo/inbound_tram/tram_03_thistrain.wav";
            sound_paths[3] = @"vo/inbound_tram/tram_04_ifyouhave.wav";
            sound_paths[4] = @"vo/inbound_tram/tram_05_dueto.wav";
            sound_paths[5] = @"vo/inbound_tram/tram_06_pleasekeep.wav";
            sound_paths[6] = @"vo/inbound_tram/tram_07_areminder.wav";
            sound_paths[7] = @"vo/inbound_tram/tram_08_doyou.wav";
            sound_paths[8] = @"vo/inbound_tram/tram_09_areminder.wav";
            sound_paths[9] = @"vo/inbound_tram/tram_10_nowarriving01.wav";

            caption_names[0] = @"NPC_Train.C0A0_TR_01_GOODMORNING_TEXTEX";
            caption_names[1] = @"NPC_Train.C0A0_TR_02_THETIMEIS_TEXTEX";
            caption_names[2] = @"NPC_Train.C0A0_TR_03_THISTRAIN_TEXTEX";
            caption_names[3] = @"NPC_Train.C0A0_TR_04_IFYOUHAVE_TEXTEX";
            caption_names[4] = @"NPC_Train.C0A0_TR_05_DUETO_TEXTEX";
            caption_names[5] = @"NPC_Train.C0A0_TR_06_PLEASEKEEP_TEXTEX";
            caption_names[6] = @"NPC_Train.C0A0_TR_07_AREMINDER_TEXTEX";
            caption_names[7] = @"NPC_Train.C0A0_TR_08_DOYOU_TEXTEX";
            caption_names[8] = @"NPC_Train.C0A0_TR_09_AREMINDER_TEXTEX";
            caption_names[9] = @"NPC_Train.C0A0_TR_10_NOWARRIVING01_TEXTEX";

            FileInfo source = new FileInfo(sf);
            FileInfo dest = new FileInfo(df);

            // The reader and writer are on different files, so the source backup is never altered.
            BinaryReader br = new BinaryReader(source.OpenRead());
            BinaryWriter bw = new BinaryWriter(dest.OpenWrite());

            byte[] page;
            string page_string;

            int i;
            bool isWriteString;

            // ReadBytes below takes the full length in one call, so this loop runs once for a
            // non-empty file and not at all for an empty one, which leaves df empty.
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                isWriteString = false;

                // The cast to int limits a page to files under 2 GB.
                page = br.ReadBytes((int)br.BaseStream.Length);
                // Code page 28591 maps each byte to exactly one char, so string positions equal
                // byte offsets and binary data survives the round trip.
                page_string = Encoding.GetEncoding(28591).GetString(page);

                for (i = 0; i < sound_paths.Length; i++)
                {
                    // Each sound_paths[i] is also used as a regex pattern, so its dots match any
                    // character. caption_names[i] holds no '$', so the replacement is taken literally.
                    if (page_string.Contains(sound_paths[i]))
                    {
                        page_string = Regex.Replace(page_string, sound_paths[i], caption_names[i]);
                        isWriteString = true;
                    }
                }

                // Pages with no match are written back byte for byte. Matched pages go through
                // Latin-1, which gives every byte value back as it was.
                if (isWriteString)
                {
                    // Same encoding as the decode, so each unchanged char turns back into its
                    // original byte.
                    bw.Write(Encoding.GetEncoding(28591).GetBytes(page_string));
                }
                else
                {
                    bw.Write(page);
                }
            }

            br.Close();
            bw.Close();
        }

        /// <summary>
        /// Backs up and then deletes all twelve working files, then writes the nine embedded
        /// resources; the three maps are left deleted for replace_bsp_node to rebuild from their
        /// backups.
        /// </summary>
        private void patch_bms_se(string dir)
        {
            int i;

            FileInfo[] source = new FileInfo[12];
            FileInfo[] dest = new FileInfo[12];

            // The order must line up with dest from index 3 on. For example, entry 0
            // (closecaption_korean_) goes to closecaption_korean.dat, and entry 1 goes to
            // closecaption_korean.txt.
            byte[][] resource_data = new byte[][] {
            Resources.closecaption_korean_,
            Resources.closecaption_korean,
            Resources.closecaption_koreana_,
            Resources.closecaption_koreana,
            Resources.bms_korean,
            Resources.bms_koreana,
            Resources.credits_korean,
            Resources.credits_koreana,
            Resources.game_sounds_ambient_generic
        };

            // source and dest hold the same twelve files by index: source holds the .bak name and
            // dest the working name.
            source[0] = new FileInfo(dir + @"\maps\bm_c0a0a.bsp.bak");
            source[1] = new FileInfo(dir + @"\maps\bm_c0a0b.bsp.bak");
            source[2] = new FileInfo(dir + @"\maps\bm_c0a0c.bsp.bak");
            source[3] = new FileInfo(dir + @"\resource\closecaption_korean.dat.bak");
            source[4] = new FileInfo(dir + @"\resource\closecaption_korean.txt.bak");
            source[5] = new FileInfo(dir + @"\resource\closecaption_koreana.dat.bak");
            source[6] = new FileInfo(dir + @"\resource\closecaption_koreana.txt.bak");
            source[7] = new FileInfo(dir + @"\resource\bms_korean.txt.bak");
            source[8] = new FileInfo(dir + @"\resource\bms_koreana.txt.bak");
            source[9] = new FileInfo(dir + @"\resource\credits_korean.txt.bak");
            source[10] = new FileInfo(dir + @"\resource\credits_koreana.txt.bak");
            source[11] = new FileInfo(dir + @"\scripts\game_sounds_ambient_generic.txt.bak");

            dest[0] = new FileInfo(dir + @"\maps\bm_c0a0a.bsp");
            dest[1] = new FileInfo(dir + @"\maps\bm_c0a0b.bsp");
            dest[2] = new FileInfo(dir + @"\maps\bm_c0a0c.bsp");
            dest[3] = new FileInfo(dir + @"\resource\closecaption_korean.dat");
            dest[4] = new FileInfo(dir + @"\resource\closecaption_korean.txt");
            dest[5] = new FileInfo(dir + @"\resource\closecaption_koreana.dat");
            dest[6] = new FileInfo(dir + @"\resource\closecaption_koreana.txt");
            dest[7] = new FileInfo(dir + @"\resource\bms_korean.txt");
            dest[8] = new FileInfo(dir + @"\resource\bms_koreana.txt");
            dest[9] = new FileInfo(dir + @"\resource\credits_korean.txt");
            dest[10] = new FileInfo(dir + @"\resource\credits_koreana.txt");
            dest[11] = new FileInfo(dir + @"\scripts\game_sounds_ambient_generic.txt");

            // A missing working file is skipped, so it gets no backup, and Restore later has
            // nothing to bring back for it.
            for (i = 0; i < source.Length; i++)
            {
                if (dest[i].Exists)
                {
                    // CopyTo without overwrite throws if the .bak already exists; callers run
                    // remove_bms_se first to clear it.
                    dest[i].CopyTo(source[i].ToString());
                    dest[i].Delete();
                }
            }

            // Offset 3 skips the three maps. For example, i = 0 writes dest[3] and i = 8 writes
            // dest[11].
            for (i = 0; i < resource_data.Length; i++)
            {
                // The file was deleted above or never existed, so OpenWrite creates it and no old
                // bytes remain past the resource data.
                BinaryWriter bw = new BinaryWriter(dest[i + 3].OpenWrite());
                bw.Write(resource_data[i]);
                bw.Close();
            }
        }

        /// <summary>
        /// Undoes patch_bms_se using the same twelve index-paired paths. Each file that has a .bak
        /// is returned to its backed-up content and the .bak is removed. A file with no .bak is
        /// left as it is.
        /// </summary>
        private void remove_bms_se(string dir)
        {
            int i;
            FileInfo[] with_dot_bak = new FileInfo[12];
            FileInfo[] without_dot_bak = new FileInfo[12];

            with_dot_bak[0] = new FileInfo(dir + @"\maps\bm_c0a0a.bsp.bak");
            with_dot_bak[1] = new FileInfo(dir + @"\maps\bm_c0a0b.bsp.bak");
            with_dot_bak[2] = new FileInfo(dir + @"\maps\bm_c0a0c.bsp.bak");
            with_dot_bak[3] = new FileInfo(dir + @"\resource\closecaption_korean.dat.bak");
            with_dot_bak[4] = new FileInfo(dir + @"\resource\closecaption_korean.txt.bak");
            with_dot_bak[5] = new FileInfo(dir + @"\resource\closecaption_koreana.dat.bak");
            with_dot_bak[6] = new FileInfo(dir + @"\resource\closecaption_koreana.txt.bak");
            with_dot_bak[7] = new FileInfo(dir + @"\resource\bms_korean.txt.bak");
            with_dot_bak[8] = new FileInfo(dir + @"\resource\bms_koreana.txt.bak");
            with_dot_bak[9] = new FileInfo(dir + @"\resource\credits_korean.txt.bak");
            with_dot_bak[10] = new FileInfo(dir + @"\resource\credits_koreana.txt.bak");
            with_dot_bak[11] = new FileInfo(dir + @"\scripts\game_sounds_ambient_generic.txt.bak");

            without_dot_bak[0] = new FileInfo(dir + @"\maps\bm_c0a0a.bsp");
            without_dot_bak[1] = new FileInfo(dir + @"\maps\bm_c0a0b.bsp");
            without_dot_bak[2] = new FileInfo(dir + @"\maps\bm_c0a0c.bsp");
            without_dot_bak[3] = new FileInfo(dir + @"\resource\closecaption_korean.dat");
            without_dot_bak[4] = new FileInfo(dir + @"\resource\closecaption_korean.txt");
            without_dot_bak[5] = new FileInfo(dir + @"\resource\closecaption_koreana.dat");
            without_dot_bak[6] = new FileInfo(dir + @"\resource\closecaption_koreana.txt");
            without_dot_bak[7] = new FileInfo(dir + @"\resource\bms_korean.txt");
            without_dot_bak[8] = new FileInfo(dir + @"\resource\bms_koreana.txt");
            without_dot_bak[9] = new FileInfo(dir + @"\resource\credits_korean.txt");
            without_dot_bak[10] = new FileInfo(dir + @"\resource\credits_koreana.txt");
            without_dot_bak[11] = new FileInfo(dir + @"\scripts\game_sounds_ambient_generic.txt");

            for (i = 0; i < with_dot_bak.Length; i++)
            {
                if (with_dot_bak[i].Exists)
                {
                    // The delete is needed because CopyTo without overwrite would throw on an
                    // existing target.
                    if (without_dot_bak[i].Exists)
                    {
                        without_dot_bak[i].Delete();
                    }
                    // Copy then delete rather than move; if the copy throws, the .bak is kept.
                    with_dot_bak[i].CopyTo(without_dot_bak[i].ToString());
                    with_dot_bak[i].Delete();
                }
            }
        }

        /// <summary>
        /// Returns true only if the folder exists, holds steam.inf, and an appID line there reads
        /// 218. Any missing piece gives false.
        /// </summary>
        private bool check_bms_folder(string dir)
        {
            bool isBMS = false;

            DirectoryInfo bms_dir = new DirectoryInfo(dir);
            FileInfo steam_inf;

            if (bms_dir.Exists)
            {
                // Built with a string path, so a trailing separator in dir would double the
                // backslash.
                steam_inf = new FileInfo(bms_dir.ToString() + @"\steam.inf");

                if (steam_inf.Exists)
                {
                    string read_line;
                    StreamReader sr = new StreamReader(steam_inf.OpenRead());

                    while (!sr.EndOfStream)
                    {
                        read_line = sr.ReadLine();

                        // appID 라인을 찾는다
                        if (read_line.Contains("appID"))
                        {
                            // Keeps the text after the first '='. For example, "appID = 218" gives
                            // " 218".
                            read_line = read_line.Split('=')[1];
                            // Removing the spaces turns " 218" into "218" before int.Parse.
                            read_line = read_line.Replace(" ", "");

                            // 값이 218일 경우 블랙메사 인식
                            if (int.Parse(read_line) == 218)
                            {
                                isBMS = true;
                                // Stops at the first matching line; a later appID line is not
                                // read.
                                break;
                            }
                        }
                    }
                    sr.Close();
                }
            }

            return isBMS;
        }
    }
}
