/*
 * Boots the game with a PlayerPrefs file and plays one scripted session through the Game host,
 * printing what the UI shows after each step. The session taps PLAY, waits for an enemy, drags to
 * throw a spear at the enemy's head, reports the contact as a trigger and reads the resulting
 * score, gold and kill counts. It then returns to the menu, visits the shop and equipment screens,
 * pauses and resumes the app, and quits. The exit code is 1 when a step finds nothing to act on,
 * or when the engine recorded any exception; otherwise it is 0.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game and plays one short session, printing what the game shows at each step.
    /// Options: --prefs FILE (where PlayerPrefs persist; default beside the program), --verbose
    /// (also print the game's Debug log).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
            // "--prefs" only takes effect when a value follows it: a lone "--prefs" as the last
            // argument leaves the default file beside the program.
            int i = Array.IndexOf(args, "--prefs");
            if (i >= 0 && i + 1 < args.Length)
            {
                // A relative path is resolved against the current directory, not the program's
                // directory.
                prefs = Path.GetFullPath(args[i + 1]);
            }
            bool verbose = args.Contains("--verbose");
            // Engine output always goes through this callback; without --verbose each line is
            // dropped, and with it the line is indented four spaces to set it apart from the
            // session's own lines.
            EngineHost.Output = line =>
            {
                if (verbose)
                {
                    Console.WriteLine("    " + line);
                }
            };

            Console.WriteLine("PlayerPrefs: " + prefs);
            var game = Game.Boot(prefs);
            // Set only after Boot, so animation events delivered during Boot's first frame go to
            // the default Log, which discards them.
            game.Log = line => Console.WriteLine("  host: " + line);
            // Run converts seconds at 60 frames per second, so Run(1) advances 60 frames.
            game.Run(1);
            var start = StartView.Instance;
            Console.WriteLine($"Start screen: gold {start.GoldTxt.text}, level {start.CurLevelTxt.text} -> {start.NextLevelTxt.text}, {start.MaxScoreTxt.text}");

            Console.WriteLine("Tap PLAY");
            start.StartGame();
            game.Run(1);
            Console.WriteLine($"Scene PLAY: play view shown {PlayView.Instance.gameObject.activeSelf}, score {start.CurScoreTxt.text}");

            var enemies = EnemyManager.Instance.RoleList;
            // Polls for up to 40 half-second steps of 30 frames each, at most 1200 frames or 20
            // seconds of game time, and stops as soon as an enemy is listed.
            for (int t = 0; t < 40 && enemies.Count == 0; t++)
            {
                game.Run(0.5f);
            }
            if (enemies.Count == 0)
            {
                Console.WriteLine("No enemy spawned");
                return 1;
            }
            var enemy = enemies[0];
            var head = enemy.transform.Find("Head");
            Console.WriteLine($"Enemies spawned: {enemies.Count} of {DataManager.Instance.TotalEnemyCountByLevel}, first is {enemy.GetType().Name} at {enemy.transform.localPosition}");

            var player = PlayerMgr.Instance.PlayerContrl;
            Vector3 from = player.CasterRole.WeaponTrans.position;
            // aim is the unit direction in world space from the held weapon to the head; the
            // pointer is pressed at screen centre and then moved 200 pixels the opposite way. For
            // a 1920x1080 screen and a head straight to the right, aim is (1,0,0), so the pointer
            // moves from (960,540) to (760,540).
            Vector3 aim = (head.position - from).normalized;
            Vector2 press = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Console.WriteLine($"Drag from {press} back by 200, away from the enemy's head");
            game.Press(press);
            game.Move(press - (Vector2)(aim * 200));
            Console.WriteLine($"  upper body angle {player.CasterRole.UpperTrans.localEulerAngles.z:F1}");
            // Release runs one frame; LastSpear then returns the newest child named "spear" under
            // the player parent.
            game.Release();
            var spear = game.LastSpear();
            if (spear == null)
            {
                Console.WriteLine("No spear thrown");
                return 1;
            }
            Console.WriteLine($"Spear thrown with weapon {DataManager.Instance.WeaponId}, velocity {spear.GetComponent<Rigidbody2D>().velocity}");
            // 0.1 seconds is ceil(6) = 6 frames.
            game.Run(0.1f);

            Console.WriteLine("Contact: spear hits the enemy's head");
            // The hit is not simulated in flight: Contact sends OnTriggerEnter2D straight to the
            // spear, and returns false when either collider is missing or disabled or the head is
            // inactive.
            if (!game.Contact(spear, head))
            {
                Console.WriteLine("  no contact");
                return 1;
            }
            game.Run(1);
            Console.WriteLine($"Enemy dead {enemy.IsDead}; score {start.CurScoreTxt.text}; gold {start.GoldTxt.text}; kills {DataManager.Instance.EnemyCountDefeat}, headshots {DataManager.Instance.EnemyCountHeadshot}; progress {EnemyManager.Instance.Progress:P0}");

            Console.WriteLine("Pause, then return to the menu");
            PlayView.Instance.ShowPauseView();
            PlayView.Instance.OnClickReturn();
            // 1.5 seconds gives 90 frames for the return to the menu to finish.
            game.Run(1.5f);
            Console.WriteLine($"Start screen: gold {start.GoldTxt.text}, level {start.CurLevelTxt.text}, {start.MaxScoreTxt.text}");

            Console.WriteLine("Open the shop");
            start.OnClickShop();
            game.Run(0.5f);
            Console.WriteLine($"Shop: gold {ShopView.Instance.GoldTxt.text}, chest costs 800");
            // The 800 price is only assumed here, matching the line printed above; with less gold
            // the chest is skipped.
            if (DataManager.Instance.Gold >= 800)
            {
                ShopView.Instance.OnClickBuyBox();
                // 180 frames leave room for the chest animators' events, which the host delivers
                // 0.25 and 0.5 seconds after each animator starts.
                game.Run(3);
                // Entries with a negative Count are left out, and the number shown is Count + 1:
                // an entry with Count 0 prints as "x1".
                var ids = string.Join(", ", EquipmentDataManager.Instance.WeaponSaveData.DataList.Where(d => d.Count >= 0).Select(d => d.Id + "x" + (d.Count + 1)));
                Console.WriteLine($"  bought a chest; gold {DataManager.Instance.Gold}; weapons owned: {ids}");
                Console.WriteLine("  tap to close the chest");
                // A press near the top-left corner and a release, each running one frame, tap the
                // chest panel to close it.
                game.Press(new Vector2(100, 1000));
                game.Release();
                Console.WriteLine($"  chest panel shown {BoxRewardControl.Instance.ContentObj.activeSelf}");
            }
            else
            {
                Console.WriteLine("  not enough gold for a chest yet");
            }
            ShopView.Instance.Hide();

            Console.WriteLine("Open the equipment screen");
            start.OnClickEquip();
            game.Run(1);
            // Children of the weapon list that are inactive or carry no WeaponCell are skipped.
            foreach (Transform cell in EquipmentView.Instance.WeaponView.ContentTrans)
            {
                var c = cell.GetComponent<WeaponCell>();
                if (cell.gameObject.activeSelf && c != null)
                {
                    // "(equipped)" wins over "(locked)"; a cell showing neither marker prints
                    // nothing after its level.
                    Console.WriteLine($"  {c.NameTxt.text}: {c.DescTxt.text} {c.LevelTxt.text} {(c.EquipedTxtObj.activeSelf ? "(equipped)" : c.BtnLockObj.activeSelf ? "(locked)" : "")}");
                }
            }

            Console.WriteLine("The app goes to the background and comes back");
            // The count before the pause is kept so that only the events tracked during background
            // and resume are printed.
            int tracked = game.Events.Count;
            game.PauseAndResume();
            Console.WriteLine($"  tracked: {string.Join(", ", game.Events.Skip(tracked))}");
            game.Quit();
            Console.WriteLine($"Quit; events tracked: {string.Join(", ", game.Events)}");
            // Reaching this line does not by itself mean success: any exception the engine caught
            // during the session turns the exit code into 1.
            return EngineHost.Exceptions.Count == 0 ? 0 : 1;
        }
    }
}
