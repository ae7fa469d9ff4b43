using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ZALRIZA;

namespace Example
{
    /// <summary>
    /// The host's part, as the engine would do it: enters play mode afresh, loads the main scene,
    /// runs frames, and delivers pointer input, contacts and animation events.
    /// </summary>
    public class Game
    {
        public string PrefsPath { get; }

        /// <summary>Where the host reports the animation events it delivers; nowhere by default.</summary>
        public Action<string> Log = _ => { };

        private Game(string prefsPath)
        {
            PrefsPath = prefsPath;
        }

        /// <summary>
        /// Resets the engine and the game's static state (as a domain reload does), loads the scene
        /// with PlayerPrefs from the file, and runs the first frame. beforeScene runs once the
        /// engine is fresh, before the scene loads.
        /// </summary>
        public static Game Boot(string prefsPath, int screenWidth = 1920, int screenHeight = 1080, Action beforeScene = null)
        {
            ResetStatics();
            EngineHost.Reset(prefsPath, screenWidth, screenHeight);
            beforeScene?.Invoke();
            SceneBuilder.RegisterPrefabs();
            foreach (var root in SceneBuilder.BuildScene())
            {
                root.SetActive(true);
            }
            var game = new Game(prefsPath);
            game.RunFrames(1);
            return game;
        }

        private static void ResetStatics()
        {
            foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                ResetType(type);
                for (Type b = type.BaseType; b != null; b = b.BaseType)
                {
                    if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                    {
                        ResetType(b);
                    }
                }
            }
        }

        private static void ResetType(Type type)
        {
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly)
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
        }

        public void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.RunFrames(1);
                DeliverAnimationEvents();
            }
        }

        public void Run(float seconds) => RunFrames(Math.Max(1, (int)Math.Ceiling(seconds * 60)));

        private readonly List<(RoleBase role, float time)> _castEnds = new List<(RoleBase, float)>();

        /// <summary>
        /// A cast animation started by the "attack" trigger reaches its DelayAttack event, and the
        /// player's cast ends a moment later with ShowWeapon, which brings the held weapon back.
        /// </summary>
        private void DeliverAnimationEvents()
        {
            foreach (var end in _castEnds.Where(e => e.time <= Time.time).ToList())
            {
                _castEnds.Remove(end);
                if (end.role)
                {
                    end.role.SendMessage("ShowWeapon");
                }
            }
            var roles = new List<RoleBase>(EnemyManager.Instance.RoleList);
            var player = PlayerMgr.Instance.PlayerContrl;
            if (player)
            {
                roles.Add(player.CasterRole);
            }
            foreach (var role in roles)
            {
                if (role && EngineHost.TakeTrigger(role.GetComponent<Animator>(), "attack") && (role is CasterRole || role is FireballRole))
                {
                    Log("animation event DelayAttack on " + role.name);
                    role.SendMessage("DelayAttack");
                    if (role is CasterRole)
                    {
                        _castEnds.Add((role, Time.time + 0.3f));
                    }
                }
            }
        }

        public Vector2 WorldToScreen(Vector3 world)
        {
            var camera = Camera.main;
            float unit = camera.orthographicSize * 2 / Screen.height;
            Vector3 c = camera.transform.position;
            return new Vector2((world.x - c.x) / unit + Screen.width / 2f, (world.y - c.y) / unit + Screen.height / 2f);
        }

        public void Press(Vector2 screen)
        {
            EngineHost.PointerDown(screen);
            RunFrames(1);
        }

        public void Move(Vector2 screen)
        {
            EngineHost.PointerMove(screen);
            RunFrames(1);
        }

        public void Release()
        {
            EngineHost.PointerUp();
            RunFrames(1);
        }

        /// <summary>
        /// Physics reports that mover's trigger touched the other's collider; only enabled
        /// colliders on active objects touch. Returns whether the contact was reported.
        /// </summary>
        public bool Contact(Component mover, Component other)
        {
            var own = mover.GetComponentInChildren<Collider2D>();
            var collider = other.GetComponent<Collider2D>();
            if (!own || !own.enabled || !collider || !collider.enabled || !collider.gameObject.activeInHierarchy)
            {
                return false;
            }
            mover.SendMessage("OnTriggerEnter2D", collider);
            return true;
        }

        /// <summary>A tap on a collider released over it.</summary>
        public void Tap(Component target) => target.SendMessage("OnMouseUpAsButton");

        /// <summary>The chest's open animation, then each reward's fly-in, up to its end events.</summary>
        public void PlayBoxReward()
        {
            var reward = BoxRewardControl.Instance;
            reward.ContentObj.SendMessage("OpenAnimEnd");
            for (int i = 0; i < 100 && !reward.BtnObj.activeSelf; i++)
            {
                reward.CellObj.SendMessage("PlayAnimMiddle");
                reward.CellObj.SendMessage("PlayAnimEnd");
            }
        }

        /// <summary>The newest thrown spear, or null.</summary>
        public WeaponSpear LastSpear()
        {
            var parent = GameControl.Instance.PlayerParentTrans;
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                if (parent.GetChild(i).name == "spear" && parent.GetChild(i))
                {
                    return parent.GetChild(i).GetComponent<WeaponSpear>();
                }
            }
            return null;
        }

        /// <summary>The analytics events the SDK stand-in received.</summary>
        public List<string> Events => LF.Unity.LF.EventTracker.Events;

        public void Quit() => EngineHost.Quit();
    }
}
