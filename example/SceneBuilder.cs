/*
 * Builds, in code, the objects that the game's scripts expect to find in the main scene and in
 * prefab assets, so that Game.Boot can register the prefabs and then activate the scene. Fill
 * walks a script's serialized fields by reflection and gives each empty reference a blank child of
 * the field's type, recursing into game scripts. Builders first set by hand the references whose
 * shape matters (tags, positions, colliders, bodies, child names, array sizes) and then call Fill,
 * which skips any field that already holds a live value. Prefab registers an asset under its
 * Resources path, while Asset makes one that scripts only reference directly. The world, manager
 * and canvas roots stay inactive until Boot activates them, so their scripts wake on a fully wired
 * hierarchy.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The engine's part: builds what the main scene and the prefab assets hold, with only the
    /// components and children the scripts look up. Art-only objects are blank.
    /// </summary>
    internal static class SceneBuilder
    {
        /// <summary>
        /// Fill stops climbing base types at the first type outside this assembly, so fields of
        /// engine base classes such as MonoBehaviour are never filled.
        /// </summary>
        private static readonly Assembly _gameAssembly = typeof(GameManager).Assembly;

        private static GameObject Child(Component parent, string name, bool rect = false)
        {
            // A RectTransform child is what UI code expects; SetParent with worldPositionStays
            // false keeps the new object's default local position, rotation and scale relative to
            // its parent.
            var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        private static GameObject Child(GameObject parent, string name, bool rect = false) => Child(parent.transform, name, rect);

        /// <summary>
        /// Gives each empty serialized reference field of a script a blank child of its type, and
        /// fills that child's own script fields the same way. Arrays get one element.
        /// </summary>
        private static void Fill(Component c)
        {
            // Once a script sits on a UI object, every child Fill makes for it is a UI object as
            // well.
            bool rect = c.transform is RectTransform;
            for (Type t = c.GetType(); t != null && t.Assembly == _gameAssembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // The same test Unity uses for field serialization: public and not
                    // [NonSerialized], or marked [SerializeField]. Whether the type itself can be
                    // filled is decided by Fillable below.
                    bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.GetCustomAttribute<SerializeField>() != null;
                    object value = f.GetValue(c);
                    // Unity objects are tested with their bool conversion, so a destroyed
                    // reference counts as empty and gets replaced. Any other value is tested
                    // against null, so value-type fields (int, Vector3), which box to non-null,
                    // are never touched, and neither is an array that is already assigned, even an
                    // empty one.
                    if (!serialized || f.IsInitOnly || (value is UnityEngine.Object o ? (bool)o : value != null))
                    {
                        continue;
                    }
                    // An array of fillable elements gets exactly one element, on a child named
                    // after the field plus "0": a field Cells gets a child "Cells0".
                    if (f.FieldType.IsArray && Fillable(f.FieldType.GetElementType()))
                    {
                        var array = Array.CreateInstance(f.FieldType.GetElementType(), 1);
                        array.SetValue(Make(c, f.Name + "0", f.FieldType.GetElementType(), rect), 0);
                        f.SetValue(c, array);
                    }
                    else if (Fillable(f.FieldType))
                    {
                        // Other field types, such as strings, lists and enums, are left as they
                        // are.
                        f.SetValue(c, Make(c, f.Name, f.FieldType, rect));
                    }
                }
            }
        }

        /// <summary>
        /// Abstract component types such as Collider2D cannot be added and stay null; Camera is
        /// excluded, and Transform types are handled in Make by reusing the child's own transform.
        /// </summary>
        private static bool Fillable(Type t) =>
            t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Camera));

        private static object Make(Component parent, string name, Type type, bool rect)
        {
            // The child is a UI object when its parent is, or when the field wants a Graphic or a
            // RectTransform; an Image field under a plain object therefore still gets a
            // RectTransform child.
            var go = Child(parent, name, rect || typeof(Graphic).IsAssignableFrom(type) || type == typeof(RectTransform));
            if (type == typeof(GameObject))
            {
                return go;
            }
            // A second Transform cannot be added, so Transform and RectTransform fields take the
            // child's own transform, which the step above made a RectTransform when one is needed.
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            var comp = go.AddComponent(type);
            if (type.Assembly == _gameAssembly)
            {
                // Engine components come back blank; game scripts are filled in turn, down to
                // their own fields.
                Fill(comp);
            }
            return comp;
        }

        private static T Filled<T>(GameObject go) where T : Component
        {
            var c = go.AddComponent<T>();
            Fill(c);
            return c;
        }

        /// <summary>
        /// A tagged physics piece with a BoxCollider2D, plus a Rigidbody2D unless body is false, as
        /// for the floor and the flicker area.
        /// </summary>
        private static GameObject Part(GameObject parent, string name, string tag, Vector3 pos, bool body = true)
        {
            var go = Child(parent, name);
            go.tag = tag;
            go.transform.localPosition = pos;
            go.AddComponent<BoxCollider2D>();
            if (body)
            {
                go.AddComponent<Rigidbody2D>();
            }
            return go;
        }

        /// <summary>A prefab asset that scripts reference directly, not through Resources.</summary>
        private static GameObject Asset(string name, string tag = "Untagged", bool rect = false)
        {
            // With rect set, the asset root itself is a UI object.
            var go = rect ? EngineHost.NewPrefab(name, typeof(RectTransform)) : EngineHost.NewPrefab(name);
            go.tag = tag;
            return go;
        }

        /// <summary>A prefab asset loaded by Resources path.</summary>
        private static GameObject Prefab(string path, string tag = "Untagged", bool rect = false)
        {
            // The asset's name is its Resources path, so "Weapon/Spear" is also the object's name.
            var go = Asset(path, tag, rect);
            EngineHost.RegisterPrefab(path, go);
            return go;
        }

        /// <summary>Registers every prefab that src/ loads from Resources.</summary>
        internal static void RegisterPrefabs()
        {
            // These are loaded only to be spawned, so an empty object is enough.
            foreach (var path in new[] { "Particle/BloodSpear", "Particle/BloodHead", "Particle/Recover", "Particle/HitSpark",
                "Particle/Flicker", "Weapon/FireballExplosion", "Prompt/Puzzle" })
            {
                Prefab(path);
            }
            var goldEffect = Prefab("UI/GoldGetEffect");
            // The gold effect gets a particle child and an AutoActiveFalse set to 1 second.
            Child(goldEffect, "Particles").AddComponent<ParticleSystem>();
            goldEffect.AddComponent<AutoActiveFalse>().AutoTime = 1f;
            Filled<AddGoldPrompt>(Prefab("Prompt/AddGold", rect: true));
            Filled<AddGoldPrompt2>(Prefab("Prompt/AddGold2"));
            // ScoreTxt was created by Fill; the renderer and sorting component go on that same
            // text object, sorted on layer "UI" at order 10.
            var scoreText = Filled<AddScorePrompt>(Prefab("Prompt/AddScore")).ScoreTxt.gameObject;
            scoreText.AddComponent<MeshRenderer>();
            var sorting = scoreText.AddComponent<MeshRendererSortingLayer>();
            sorting.SortingLayer = "UI";
            sorting.OrderInLayer = 10;

            BuildPlayer();
            // Each boss reuses one of the enemy role and control pairs: Boss/1 is built as a
            // Caster, Boss/2 as an Archer, Boss/3 as a Fireball.
            BuildEnemy("Enemy/Archer", typeof(ArcherRole), typeof(ArcherControl), EnemyType.Archer);
            BuildEnemy("Enemy/Caster", typeof(CasterRole), typeof(CasterControl), EnemyType.Caster);
            BuildEnemy("Enemy/Fireball", typeof(FireballRole), typeof(FireballControl), EnemyType.Fireball);
            BuildEnemy("Enemy/Swordman", typeof(SwordmanRole), typeof(SwordmanControl), EnemyType.Swordman);
            BuildEnemy("Boss/1", typeof(CasterRole), typeof(CasterControl), EnemyType.Caster);
            BuildEnemy("Boss/2", typeof(ArcherRole), typeof(ArcherControl), EnemyType.Archer);
            BuildEnemy("Boss/3", typeof(FireballRole), typeof(FireballControl), EnemyType.Fireball);

            // The enemy spear has no effect, so BuildSpear returns once its collider is built; the
            // plain player spear carries the base effect with id 1.
            BuildSpear("Weapon/SpearEnemy", "WeaponEnemy", null, 0);
            BuildSpear("Weapon/Spear", "Weapon", typeof(WeaponEffectBase), 1);
            for (int id = 1; id <= 12; id++)
            {
                // Id 1 uses the base effect, and every other id looks up "WeaponEffect" plus the
                // id in the game assembly, where GetType returns null for a missing name and the
                // spear is then built without an effect. Ids 5 and 9 get WeaponSpearRotate.
                var effect = id == 1 ? typeof(WeaponEffectBase) : _gameAssembly.GetType("WeaponEffect" + id);
                BuildSpear("Weapon/Player/" + id, "Weapon", effect, id, id == 5 || id == 9);
                // The showcase prefabs for each id are left empty.
                Prefab("Weapon/PlayerShow/" + id);
            }
            var arrow = Prefab("Weapon/Arrow", "WeaponEnemy");
            // Arrows fall with gravity scale 50, as spears do; the fireball's scale of 0 leaves it
            // unaffected by gravity.
            arrow.AddComponent<Rigidbody2D>().gravityScale = 50;
            arrow.AddComponent<BoxCollider2D>();
            arrow.AddComponent<WeaponArrow>().TrailObj = Child(arrow, "Trail");
            var fireball = Prefab("Weapon/FireballMissile", "Fireball");
            fireball.AddComponent<Rigidbody2D>().gravityScale = 0;
            fireball.AddComponent<CircleCollider2D>();
            fireball.AddComponent<WeaponFireBall>();

            for (int id = 1; id <= 14; id++)
            {
                // Helmets 1 to 14 and shields 1 to 9 each get their tag, a BoxCollider2D and their
                // script.
                var helmet = Prefab("Helmet/" + id, "Helmet");
                helmet.AddComponent<BoxCollider2D>();
                helmet.AddComponent<Helmet>();
            }
            for (int id = 1; id <= 9; id++)
            {
                var shield = Prefab("Shield/" + id, "Shield");
                shield.AddComponent<BoxCollider2D>();
                shield.AddComponent<Shield>();
            }

            var daily = Prefab("UI/DailyGiftView", rect: true).AddComponent<DailyGiftView>();
            // The cell template lives under the cell parent and is filled before the view, so the
            // final Fill(daily) only fills the view's fields still empty.
            daily.CellParentTrans = Child(daily, "Cells", true).transform;
            daily.CellPrefab = Child(daily.CellParentTrans, "Cell", true);
            Filled<DailyGiftCell>(daily.CellPrefab);
            Fill(daily);

            var market = Prefab("UI/BlackMarketView", rect: true).AddComponent<BlackMarketView>();
            // The five cells are set before Fill, which then sees a non-null array and leaves it
            // at five.
            market.CellArray = new BlackMarketCell[5];
            for (int i = 0; i < 5; i++)
            {
                market.CellArray[i] = Filled<BlackMarketCell>(Child(market, "Cell" + i, true));
            }
            Fill(market);

            Filled<EquipmentGetView>(Prefab("UI/EquipmentGetView", rect: true));
        }

        private static void BuildSpear(string path, string tag, Type effect, int id, bool rotate = false)
        {
            // The spear root carries the physics body and the weapon script; the Trail, Model and
            // Collider children are what the scripts look up.
            var spear = Prefab(path, tag);
            spear.AddComponent<Rigidbody2D>().gravityScale = 50;
            var weapon = rotate ? spear.AddComponent<WeaponSpearRotate>() : spear.AddComponent<WeaponSpear>();
            weapon.TrailObj = Child(spear, "Trail");
            var model = Child(spear, "Model");
            var collider = Child(spear, "Collider");
            // The collider child carries the same tag as the root.
            collider.tag = tag;
            collider.AddComponent<BoxCollider2D>();
            if (effect == null)
            {
                return;
            }
            var e = (WeaponEffectBase)spear.AddComponent(effect);
            // The effect's Id matches the prefab number, and its EffectHasObj sits under Model.
            e.Id = id;
            e.EffectHasObj = Child(model, "EffectHas");
            // Only effects 2, 7, 10 and 12 need their own spawn prefab; these are plain assets,
            // not registered by path.
            switch (e)
            {
                case WeaponEffect2 poison:
                    poison.HitEffectPrefabObj = Asset("Poison");
                    poison.HitEffectPrefabObj.AddComponent<WeaponEffect2Poison>();
                    break;
                case WeaponEffect7 split:
                    split.EffectPrefab = Asset("Split");
                    break;
                case WeaponEffect10 copy:
                    copy.HitEffectPrefab = Asset("Copy");
                    break;
                case WeaponEffect12 lightning:
                    lightning.EffectPrefab = Asset("Lightning");
                    lightning.EffectPrefab.AddComponent<AudioSource>();
                    break;
            }
        }

        /// <summary>
        /// Six ragdoll bodies tagged Person: body 0 and the head carry the aim and helmet mounts;
        /// the head and limbs are joined to the body by hinges.
        /// </summary>
        private static Rigidbody2D[] BuildBody(GameObject root, out GameObject body, out GameObject head)
        {
            // Local heights put the body at 100 and the head at 330; the apple added in
            // BuildCommon goes above both at 420.
            body = Part(root, "Body", "Person", new Vector3(0, 100));
            head = Part(root, "Head", "Person", new Vector3(0, 330));
            var parts = new[]
            {
                body,
                head,
                Part(root, "ArmLeft", "Person", new Vector3(-60, 180)),
                Part(root, "ArmRight", "Person", new Vector3(60, 180)),
                Part(root, "LegLeft", "Person", new Vector3(-30, 0)),
                Part(root, "LegRight", "Person", new Vector3(30, 0)),
            };
            // Every part except the body gets a HingeJoint2D: five hinges in all.
            foreach (var limb in parts.Skip(1))
            {
                limb.AddComponent<HingeJoint2D>();
            }
            // The array keeps the parts' order, so index 0 is the body and index 1 the head.
            return parts.Select(p => p.GetComponent<Rigidbody2D>()).ToArray();
        }

        private static void BuildCommon(RoleBase role, GameObject body, GameObject head)
        {
            // The apple is a tagged physics part with a body, while the floor has a collider but
            // no Rigidbody2D; ApplePos1 sits on the head and ApplePos2 on the body.
            role.AppleObj = Part(role.gameObject, "Apple", "Apple", new Vector3(0, 420));
            role.ApplePosTrans1 = Child(head, "ApplePos1").transform;
            role.ApplePosTrans2 = Child(body, "ApplePos2").transform;
            role.FloorObj = Part(role.gameObject, "Floor", "Floor", Vector3.zero, false);
        }

        private static void BuildPlayer()
        {
            // Every player reference is set by hand here; Fill is not run on the player's scripts.
            var root = Prefab("Player/Caster");
            root.AddComponent<Animator>();
            var role = root.AddComponent<CasterRole>();
            var control = root.AddComponent<PlayerControl>();
            var equipment = root.AddComponent<PlayerEquipmentControl>();
            role.Rigidbody2DArray = BuildBody(root, out var body, out var head);
            role.UpperTrans = Child(body, "Upper").transform;
            var arm = Child(role.UpperTrans, "Arm");
            // The arm holds the aim so that body angle plus 72.8 is the throw angle.
            arm.transform.localEulerAngles = new Vector3(0, 0, 72.8f);
            // The template under the rotated arm becomes the role's WeaponTrans, with a
            // LineRenderer, a Tip child and a LineControl whose three points P0, P1 and P2 are its
            // children.
            var template = Child(arm, "WeaponTemplate");
            template.AddComponent<LineRenderer>();
            Child(template, "Tip");
            var line = Child(template, "Line").AddComponent<LineControl>();
            line.PointTransArray = new[] { Child(line, "P0").transform, Child(line, "P1").transform, Child(line, "P2").transform };
            role.WeaponTrans = template.transform;
            // The weapon mount hangs on the arm and so turns with it; the helmet mount rides the
            // head and the shield mount the body.
            equipment.WeaponTrans = Child(arm, "WeaponMount").transform;
            equipment.HelmetTrans = Child(head, "HelmetMount").transform;
            equipment.ShieldTrans = Child(body, "ShieldMount").transform;
            BuildCommon(role, body, head);
            control.CasterRole = role;
            control.PlayerEquipmentContrl = equipment;
            // The protective cover is a plain asset tagged ProtectiveCover, given to the player
            // control as its effect prefab.
            var cover = Asset("ProtectiveCover", "ProtectiveCover");
            cover.AddComponent<CircleCollider2D>();
            cover.AddComponent<SpriteRenderer>();
            cover.AddComponent<WeaponEffect8ProtectiveCover>();
            control.EffectPrefabObj = cover;
        }

        /// <summary>
        /// Enemies face left: at body angle 0 their weapon points and shoots straight left.
        /// </summary>
        private static void BuildEnemy(string path, Type roleType, Type controlType, EnemyType type)
        {
            var root = Prefab(path);
            root.AddComponent<Animator>();
            var role = (RoleBase)root.AddComponent(roleType);
            var control = root.AddComponent(controlType);
            // Only controls deriving from EnemyAttackControl receive the enemy type; other control
            // types keep their default.
            if (control is EnemyAttackControl attack)
            {
                attack.Type = type;
            }
            var equipment = root.AddComponent<EnemyEquipmentControl>();
            role.Rigidbody2DArray = BuildBody(root, out var body, out var head);
            equipment.HelmetTrans = Child(head, "HelmetMount").transform;
            equipment.ShieldTrans = Child(body, "ShieldMount").transform;
            BuildCommon(role, body, head);
            var upper = Child(body, "Upper");
            var weapon = Child(upper, "Weapon");
            // Kinematic bodies on weapon pieces are moved by their transforms, not by forces or
            // gravity.
            weapon.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            role.WeaponTrans = weapon.transform;
            switch (role)
            {
                case ArcherRole archer:
                    archer.UpperTrans = upper.transform;
                    archer.BowLine = Child(upper, "Bow").AddComponent<LineRenderer>();
                    archer.BowLine.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    break;
                case CasterRole caster:
                    caster.UpperTrans = upper.transform;
                    // Which part is turned by 180 depends on the role: the caster's weapon alone,
                    // the fireball's whole upper body; the archer and swordman are left unturned.
                    weapon.transform.localEulerAngles = new Vector3(0, 0, 180);
                    break;
                case FireballRole fireballRole:
                    upper.transform.localEulerAngles = new Vector3(0, 0, 180);
                    fireballRole.FazhangTrans = Child(body, "Staff").transform;
                    fireballRole.FazhangTrans.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    // The flicker area is a tagged part without a body, 200 above the root, whose
                    // FlickerControl points back at this role.
                    var flicker = Part(root, "FlickerArea", "FlickerArea", new Vector3(0, 200), false).AddComponent<FlickerControl>();
                    flicker.Role = role;
                    break;
                case SwordmanRole _:
                    // The sword is a part without a body, tagged WeaponEnemy, under the weapon
                    // child.
                    Part(weapon, "Sword", "WeaponEnemy", Vector3.zero, false).AddComponent<SwordmanAttack>();
                    break;
            }
            // Fill runs last, so it fills only the role fields the builder above left empty; the
            // control and equipment scripts are not filled.
            Fill(role);
        }

        /// <summary>
        /// The main scene, built inactive: camera, game world, GameManager with its managers, and
        /// the UI canvas with its views and a topmost overlay. Returns the roots to activate.
        /// </summary>
        internal static GameObject[] BuildScene()
        {
            var cameraObj = new GameObject("Main Camera");
            cameraObj.tag = "MainCamera";
            var camera = cameraObj.AddComponent<Camera>();
            // Half the screen height as orthographic size makes one world unit one pixel: on a
            // 1080-high screen the size is 540, and Game.WorldToScreen gets 2 * 540 / 1080 = 1
            // unit per pixel.
            camera.orthographicSize = Screen.height / 2f;
            cameraObj.transform.position = new Vector3(0, 0, -10);

            var world = new GameObject("Game");
            // The world stays inactive until Boot activates it; Bg1 is also switched off itself,
            // so it stays hidden after that while Bg2 shows.
            world.SetActive(false);
            var players = Child(world, "Players");
            var enemies = Child(world, "Enemies");
            var bg1 = Child(world, "Bg1");
            bg1.SetActive(false);
            var bg2 = Child(world, "Bg2");
            BuildScenery(world);

            var canvas = new GameObject("UICanvas", typeof(RectTransform));
            canvas.SetActive(false);

            var managerObj = new GameObject("GameManager");
            managerObj.SetActive(false);
            var manager = managerObj.AddComponent<GameManager>();
            manager.AdjustScreenContrl = Child(managerObj, "AdjustScreen").AddComponent<AdjustScreenControl>();
            var control = Child(managerObj, "GameControl").AddComponent<GameControl>();
            control.PlayerParentTrans = players.transform;
            control.EnemyParentTrans = enemies.transform;
            // The boss box lives under the world but is wired into GameControl before Fill, so
            // Fill keeps it.
            var box = Child(world, "BoxBoss");
            box.AddComponent<BoxCollider2D>();
            control.BoxBossContrl = box.AddComponent<BoxBossControl>();
            Fill(control);
            manager.GameContrl = control;
            manager.AudioMgr = Filled<AudioManager>(Child(managerObj, "Audio"));
            // These three managers are added bare, without Fill.
            Child(managerObj, "Ads").AddComponent<AdsManager>();
            Child(managerObj, "Purchase").AddComponent<IOSPurchaseManager>();
            Child(managerObj, "GameCenter").AddComponent<GameCenterManager>();
            var skin = Child(managerObj, "Skin").AddComponent<SkinManager>();
            // The skin manager gets the canvas and the world as the parents it works under, and
            // both backgrounds.
            skin.UIParentTrans = canvas.transform;
            skin.GameParentTrans = world.transform;
            skin.BgObj1 = bg1;
            skin.BgObj2 = bg2;

            // Views are added in this order, and TopOverlay comes last, so as the last sibling it
            // draws above every view.
            BuildStartView(canvas);
            Filled<PlayView>(Child(canvas, "PlayView", true));
            BuildEquipmentView(canvas);
            Filled<ShopView>(Child(canvas, "ShopView", true));
            var levelUp = Child(canvas, "WeaponLevelUpView", true).AddComponent<WeaponLevelUpView>();
            // The progress bar's size is set before Fill, which then leaves it in place.
            levelUp.CountProgressCoverTrans = (RectTransform)Child(levelUp, "CountProgress", true).transform;
            levelUp.CountProgressCoverTrans.sizeDelta = new Vector2(300, 30);
            Fill(levelUp);
            manager.WeaponLevelUpView = levelUp;
            BuildBoxReward(canvas, camera);
            Child(canvas, "TopOverlay", true);
            // Only these three roots are returned; the camera was created active and needs no
            // activation.
            return new[] { world, managerObj, canvas };
        }

        /// <summary>Blank art for one look of a skinned element.</summary>
        private static Sprite Art(string name) => new Sprite { name = name };

        /// <summary>
        /// The world behind the roles: skinned ground pinned to the bottom edge, mountains pinned to
        /// the sides, and drifting clouds.
        /// </summary>
        private static void BuildScenery(GameObject world)
        {
            // Ground sits at -440 with two looks; mountains sit at x -700 and 700, each with its
            // own adjust script.
            var ground = Child(world, "Ground");
            ground.transform.localPosition = new Vector3(0, -440);
            ground.AddComponent<SpriteRenderer>();
            var groundSkin = ground.AddComponent<SkinSprite>();
            groundSkin.Sprite1 = Art("Ground1");
            groundSkin.Sprite2 = Art("Ground2");
            ground.AddComponent<AdjustBgDown>();
            var left = Child(world, "MountainLeft");
            left.transform.localPosition = new Vector3(-700, -200);
            left.AddComponent<SpriteRenderer>();
            left.AddComponent<AdjustLeftMountain>();
            var right = Child(world, "MountainRight");
            right.transform.localPosition = new Vector3(700, -200);
            right.AddComponent<SpriteRenderer>();
            right.AddComponent<AdjustRightMountain>();
            for (int i = 0; i < 2; i++)
            {
                var cloud = Child(world, "Cloud" + i);
                // Cloud 0 starts at (-600, 400) moving at 20 and cloud 1 at (400, 400) moving at
                // 30.
                cloud.transform.localPosition = new Vector3(-600 + i * 1000, 400);
                cloud.AddComponent<SpriteRenderer>();
                cloud.AddComponent<CloudMove>().SpeedX = 20 + i * 10;
            }
        }

        /// <summary>The start screen's skinned title, skin button and labels, with both looks.</summary>
        private static void SkinStartView(StartView view)
        {
            // SkinBtnTrans, GoldTxt, CurLevelTxt and the score texts come from Fill in
            // BuildStartView, so this must run after that Fill.
            view.TitleTrans.gameObject.AddComponent<Image>();
            var title = view.TitleTrans.gameObject.AddComponent<SkinImage>();
            title.Sprite1 = Art("Title1");
            title.Sprite2 = Art("Title2");
            // The skin button holds an Image, a Button and four sprites, a normal and a "No" look
            // for each skin.
            var skinBtn = view.SkinBtnTrans.gameObject;
            skinBtn.AddComponent<Image>();
            skinBtn.AddComponent<Button>();
            var skinButton = skinBtn.AddComponent<SkinButton>();
            skinButton.Sprite1 = Art("SkinBtn1");
            skinButton.SpriteNo1 = Art("SkinBtnNo1");
            skinButton.Sprite2 = Art("SkinBtn2");
            skinButton.SpriteNo2 = Art("SkinBtnNo2");
            // Each skin gives the gold text its own font asset, material and colour.
            var gold = view.GoldTxt.gameObject.AddComponent<SkinText>();
            gold.FontAsset1 = new TMPro.TMP_FontAsset { name = "Font1" };
            gold.FontMaterial1 = new Material { name = "Font1" };
            gold.FontColor1 = new Color(0.2f, 0.2f, 0.2f);
            gold.FontAsset2 = new TMPro.TMP_FontAsset { name = "Font2" };
            gold.FontMaterial2 = new Material { name = "Font2" };
            gold.FontColor2 = Color.white;
            // The level label moves as well as recolours: (-200, 0) in the first look and (-210,
            // 4) in the second.
            var level = view.CurLevelTxt.gameObject.AddComponent<SkinTextColorPos>();
            level.Pos1 = new Vector2(-200, 0);
            level.FontColor1 = new Color(0.2f, 0.2f, 0.2f);
            level.Pos2 = new Vector2(-210, 4);
            level.FontColor2 = Color.white;
            view.MaxScoreTxt.gameObject.AddComponent<TextMeshProUGUIPropertyChange>();
            view.CurScoreTxt.gameObject.AddComponent<TextMeshProUGUIPropertyChange>();
            view.TopMiddleTrans.gameObject.AddComponent<AdjustIPhoneX>();
        }

        private static void BuildStartView(GameObject canvas)
        {
            // Only the fields that need a position, size or child are set before Fill; the
            // EquipBtn child is made but assigned to no field.
            var view = Child(canvas, "StartView", true).AddComponent<StartView>();
            view.RightBottomTrans = Child(view, "RightBottom", true).transform;
            Child(view.RightBottomTrans, "EquipBtn", true).AddComponent<Button>();
            view.LevelProgressTrans = (RectTransform)Child(view, "LevelProgress", true).transform;
            view.LevelProgressTrans.sizeDelta = new Vector2(400, 20);
            view.TitleTrans = Child(view, "Title", true).transform;
            view.TitleTrans.localPosition = new Vector3(0, 300);
            Fill(view);
            SkinStartView(view);
        }

        private static void BuildEquipmentView(GameObject canvas)
        {
            // Four select and unselect object pairs back the view's four tabs.
            var view = Child(canvas, "EquipmentView", true).AddComponent<EquipmentView>();
            view.ContentTrans = (RectTransform)Child(view, "Content", true).transform;
            view.ToggleSelectObjArray = new GameObject[4];
            view.ToggleUnSelectObjArray = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                view.ToggleSelectObjArray[i] = Child(view, "Select" + i, true);
                view.ToggleUnSelectObjArray[i] = Child(view, "UnSelect" + i, true);
            }

            // Each list view gets a ScrollRect, its view script, a Content child and a filled Cell
            // template with a ScrollRectButton; only the shield view keeps its ScrollRect in a
            // field.
            var weapon = Child(view.ContentTrans, "WeaponView", true);
            weapon.AddComponent<ScrollRect>();
            view.WeaponView = weapon.AddComponent<WeaponView>();
            view.WeaponView.ContentTrans = (RectTransform)Child(weapon, "Content", true).transform;
            view.WeaponView.CellObj = Child(view.WeaponView.ContentTrans, "Cell", true);
            Filled<WeaponCell>(view.WeaponView.CellObj);
            view.WeaponView.CellObj.AddComponent<ScrollRectButton>();

            var helmet = Child(view.ContentTrans, "HelmetView", true);
            helmet.AddComponent<ScrollRect>();
            view.HelmetView = helmet.AddComponent<HelmetView>();
            view.HelmetView.ContentTrans = (RectTransform)Child(helmet, "Content", true).transform;
            view.HelmetView.CellObj = Child(view.HelmetView.ContentTrans, "Cell", true);
            Filled<HelmetCell>(view.HelmetView.CellObj);
            view.HelmetView.CellObj.AddComponent<ScrollRectButton>();

            var shield = Child(view.ContentTrans, "ShieldView", true);
            view.ShieldView = shield.AddComponent<ShieldView>();
            view.ShieldView.ScrollRect = shield.AddComponent<ScrollRect>();
            view.ShieldView.ContentTrans = (RectTransform)Child(shield, "Content", true).transform;
            view.ShieldView.CellObj = Child(view.ShieldView.ContentTrans, "Cell", true);
            var shieldCell = Filled<ShieldCell>(view.ShieldView.CellObj);
            // UnlockAnim is created by Fill and starts disabled; the ShieldCellUnlockAnim beside
            // it is a script listed in the host's clip-event table, and the host only schedules
            // events for animators that are active and enabled.
            shieldCell.UnlockAnim.enabled = false;
            shieldCell.UnlockAnim.gameObject.AddComponent<ShieldCellUnlockAnim>().ShieldCell = shieldCell;
            view.ShieldView.CellObj.AddComponent<ScrollRectButton>();
            // The shield view was added, not Filled, so its remaining fields are filled here; the
            // weapon and helmet views get no Fill.
            Fill(view.ShieldView);

            view.GiftView = Filled<GiftView>(Child(view.ContentTrans, "GiftView", true));
            // The gift view is filled when built, and the equipment view itself last.
            Fill(view);
        }

        private static void BuildBoxReward(GameObject canvas, Camera camera)
        {
            var reward = Child(canvas, "BoxReward", true).AddComponent<BoxRewardControl>();
            // Content carries BoxRewardOpen and Cell carries BoxRewardCell next to their
            // Animators, the pairings the host uses to send OpenAnimEnd, PlayAnimMiddle and
            // PlayAnimEnd.
            reward.CameraMain = camera;
            reward.Collider2D = reward.gameObject.AddComponent<BoxCollider2D>();
            reward.ContentObj = Child(reward, "Content", true);
            reward.ContentObj.AddComponent<Animator>();
            reward.ContentObj.AddComponent<BoxRewardOpen>().BoxRewardContrl = reward;
            reward.CellObj = Child(reward.ContentObj, "Cell", true);
            reward.CellObj.AddComponent<Animator>();
            reward.CellObj.AddComponent<BoxRewardCell>().BoxRewardContrl = reward;
            reward.CellIcon = Filled<BoxRewardIcon>(Child(reward.CellObj, "Icon"));
            // The bottom-row icon has no light.
            reward.CellDownObj = Child(reward.ContentObj, "DownCell");
            // The bottom-row icon gets only its Icon and Bg sprites and is not filled, unlike
            // CellIcon.
            var down = reward.CellDownObj.AddComponent<BoxRewardIcon>();
            down.IconSprite = Child(reward.CellDownObj, "Icon").AddComponent<SpriteRenderer>();
            down.BgSprite = Child(reward.CellDownObj, "Bg").AddComponent<SpriteRenderer>();
            reward.BtnObj = Child(reward.ContentObj, "Buttons", true);
            reward.OneBtnTrans = Child(reward.BtnObj, "One", true).transform;
            reward.OneBtnTrans.localPosition = new Vector3(-200, -300);
            reward.DoubleBtnObj = Child(reward.BtnObj, "Double", true);
            // The double button is tagged BoxRewardDouble and has its own collider; the One button
            // sits at (-200, -300) and the Double button at (200, -300).
            reward.DoubleBtnObj.tag = "BoxRewardDouble";
            reward.DoubleBtnObj.transform.localPosition = new Vector3(200, -300);
            reward.DoubleBtnBc2D = reward.DoubleBtnObj.AddComponent<BoxCollider2D>();
            // The final Fill adds only the reward fields still empty.
            Fill(reward);
        }
    }
}
