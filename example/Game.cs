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
        /// The clips whose events scripts handle, by the script on the animator's object: each
        /// event's time into the clip and its message.
        /// </summary>
        private static readonly (Type script, (float time, string message)[] events)[] _clips =
        {
            (typeof(BoxRewardOpen), new[] { (0.5f, "OpenAnimEnd") }),
            (typeof(BoxRewardCell), new[] { (0.25f, "PlayAnimMiddle"), (0.5f, "PlayAnimEnd") }),
            (typeof(ShieldCellUnlockAnim), new[] { (0.5f, "PlayAnimEnd") }),
        };

        private readonly List<(Animator animator, float time, string message)> _clipEvents = new List<(Animator, float, string)>();

        private void DeliverAnimationEvents()
        {
            DeliverClipEvents();
            DeliverCastEvents();
        }

        /// <summary>
        /// A started animator plays its clip from the beginning; each event arrives at its time while
        /// the animator stays active and enabled.
        /// </summary>
        private void DeliverClipEvents()
        {
            foreach (var animator in EngineHost.TakeStartedAnimators())
            {
                _clipEvents.RemoveAll(e => e.animator == animator);
                var clip = _clips.FirstOrDefault(c => animator.GetComponents<MonoBehaviour>().Any(m => m.GetType() == c.script));
                if (clip.events != null && animator.isActiveAndEnabled)
                {
                    _clipEvents.AddRange(clip.events.Select(e => (animator, Time.time + e.time, e.message)));
                }
            }
            foreach (var e in _clipEvents.Where(e => e.time <= Time.time).ToList())
            {
                _clipEvents.Remove(e);
                if (e.animator && e.animator.isActiveAndEnabled)
                {
                    Log("animation event " + e.message + " on " + e.animator.name);
                    e.animator.SendMessage(e.message);
                }
            }
        }

        /// <summary>
        /// A cast animation started by the "attack" trigger reaches its DelayAttack event, and the
        /// player's cast ends a moment later with ShowWeapon, which brings the held weapon back.
        /// </summary>
        private void DeliverCastEvents()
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

        /// <summary>The app goes to the background and comes back.</summary>
        public void PauseAndResume() => EngineHost.PauseAndResume();

        public void Quit() => EngineHost.Quit();
    }
}
