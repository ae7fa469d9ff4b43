using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Boots a fresh game through the host and plays it as a player would.</summary>
    internal static class TestGame
    {
        public static string NewPrefsPath() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

        public static Game Boot(Action prefs = null, string path = null, int width = 1920, int height = 1080)
        {
            EngineHost.Output = _ => { };
            EngineHost.ThrowExceptions = true;
            var game = Game.Boot(path ?? NewPrefsPath(), width, height, prefs);
            game.Run(0.5f);
            return game;
        }

        /// <summary>Boots past the attack guide, with any more saved values, and starts a level.</summary>
        public static Game BootInLevel(out RoleBase enemy, Action prefs = null)
        {
            var game = Boot(() =>
            {
                PlayerPrefs.SetInt("GuideAttack", 1);
                prefs?.Invoke();
            });
            enemy = StartLevel(game);
            return game;
        }

        /// <summary>Starts a level from the start screen and waits for the first enemy.</summary>
        public static RoleBase StartLevel(Game game)
        {
            StartView.Instance.StartGame();
            return WaitEnemy(game);
        }

        public static RoleBase WaitEnemy(Game game, float seconds = 20)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                var alive = EnemyManager.Instance.RoleList.FirstOrDefault(r => r && !r.IsDead);
                if (alive)
                {
                    return alive;
                }
                game.Run(0.1f);
            }
            return null;
        }

        /// <summary>Drags back from mid-screen by the given vector and releases; the cast event throws.</summary>
        public static WeaponSpear Throw(Game game, Vector2 pull)
        {
            var press = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var before = game.LastSpear();
            game.Press(press);
            game.Move(press + pull);
            game.Release();
            var spear = game.LastSpear();
            return spear == before ? null : spear;
        }

        /// <summary>Throws at the part and reports the contact, then waits out the cast pause.</summary>
        public static WeaponSpear Shoot(Game game, Component part)
        {
            var spear = Throw(game, new Vector2(-150, -100));
            Assert.NotNull(spear);
            game.Run(0.1f);
            Assert.True(game.Contact(spear, part));
            game.Run(0.4f);
            return spear;
        }

        /// <summary>A view the game instantiated under the UI canvas.</summary>
        public static T InCanvas<T>() where T : Component =>
            GameObject.Find("UICanvas").transform.Cast<Transform>().Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null);

        public static Transform Part(RoleBase role, string name) => role.transform.Find(name);

        /// <summary>Kills each enemy with a head shot until the round ends or the boss appears.</summary>
        public static void ClearLevel(Game game)
        {
            for (int i = 0; i < 40 && GameControl.Instance.IsStart && !GameControl.Instance.IsSuccess; i++)
            {
                var enemy = WaitEnemy(game);
                if (enemy == null || enemy.IsBoss)
                {
                    return;
                }
                Shoot(game, Part(enemy, "Head"));
            }
        }
    }
}
