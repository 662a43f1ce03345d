// What the level's scene holds, with the values a scene would set, built in code: scenes are not written as
// files here, and art is a blank placeholder.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build fills these four arrays and nothing here ever removes an entry, so a destroyed enemy or
/// lamp stays in its array and reads as false. Example/Program.cs filters those two arrays that way
/// before printing.
/// </summary>
public class Level
{
    public FPSController player;
    public EnemyBehaviour[] enemies;
    public Door[] doors;
    public LampBehaviour[] lamps;

    // Trigger volumes sit on a layer that neither mask holds, so that they block no sight or aim.
    const int TriggerLayer = 2, PlayerLayer = 8, EnemyLayer = 9;

    // The menu plays its music and is unloaded; then the level is built. Its first frame is the caller's to run.
    public static Level Build()
    {
        GameObject menu = new GameObject("MenuMusic");
        menu.AddComponent<DontDestroy>();
        AudioSource music = menu.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "menu", length = 60 };
        music.Play();
        // This one frame is the only chance for Awake and Start of the menu object's components to
        // run before Unload sweeps the scene.
        Host.Frames(1);
        Host.Unload();

        // Everything from here on is created after Unload, so the sweep above never touches the
        // level.
        Level level = new Level();
        GameObject root = new GameObject("Level");
        root.AddComponent<Batch>();
        // The floor, the outer walls, and the walls beside the two doorways at z 10 and 50.
        float[] walls = { 0, -0.5f, 30, 30, 1, 80, -15.5f, 2, 30, 1, 4, 80, 15.5f, 2, 30, 1, 4, 80, 0, 2, -10.5f, 30, 4, 1, 0, 2, 70.5f, 30, 4, 1,
            -8.5f, 2, 10, 13, 4, 1, 8.5f, 2, 10, 13, 4, 1, -8.5f, 2, 50, 13, 4, 1, 8.5f, 2, 50, 13, 4, 1 };
        // Each six numbers are a box: centre x, y, z, then size x, y, z. The first is the floor,
        // 30 by 80 with its top at y 0, spanning x -15..15 and z -10..70. The last four are 13
        // wide at x ±8.5, spanning 2..15 and -15..-2, so each crosswall leaves a 4-wide gap from x
        // -2 to 2 for a door.
        for (int i = 0; i < walls.Length; i += 6)
        {
            GameObject wall = Box("Wall", new Vector3(walls[i], walls[i + 1], walls[i + 2]), new Vector3(walls[i + 3], walls[i + 4], walls[i + 5]));
            wall.isStatic = true;
            wall.transform.parent = root.transform;
        }

        // These names are the ones the scripts pass to SoundManager.PlaySound, which plays nothing
        // for a name not in this list. The 0.5 s length is how long each sound object lives before
        // PlaySound's Destroy removes it.
        string[] clips = { "door", "error", "monster1", "explosion4", "hurt", "life2", "sound4", "ammo2", "shot0", "shot1", "shot2", "growl", "death" };
        new GameObject("SoundManager").AddComponent<SoundManager>().sounds = clips.Select(c => new AudioClip { name = c, length = 0.5f }).ToArray();

        // Projectile tells the player's collider apart by the "Player" tag. Layer 8 is what the
        // enemies' playerMask includes.
        GameObject body = new GameObject("Player") { tag = "Player", layer = PlayerLayer };
        body.transform.position = new Vector3(0, 1.55f, 0);
        body.AddComponent<CharacterController>().height = 3;
        FPSController player = level.player = body.AddComponent<FPSController>();
        player.movementSpeed = 6;
        player.movementAcceleration = 10;
        player.cameraHorizontalSpeed = 3;
        player.cameraVerticalSpeed = 3;
        player.cameraAcceleration = 10;
        // The eye sits 0.9 above the body's centre at y 1.55, so it starts at y 2.45. Children of
        // the eye turn with it.
        GameObject eye = Child("Camera", body.transform, new Vector3(0, 0.9f, 0));
        eye.tag = "MainCamera";
        player.myCamera = eye.AddComponent<Camera>();
        // The shot point is offset right, down and forward from the eye, so bolts leave from
        // beside the hand rather than from the eye.
        player.shotPoint = Child("ShotPoint", eye.transform, new Vector3(0.3f, -0.3f, 0.6f)).transform;
        player.handPivot = Child("Hand", eye.transform, new Vector3(0.3f, -0.4f, 0.4f));
        player.handAnimator = player.handPivot.AddComponent<Animator>();
        // Rest sits exactly where the hand starts. Recoil is the same point moved 0.15 back toward
        // the eye.
        player.points = new[] { Child("Rest", eye.transform, new Vector3(0.3f, -0.4f, 0.4f)).transform, Child("Recoil", eye.transform, new Vector3(0.3f, -0.4f, 0.25f)).transform };
        player.handMesh = Mesh("HandMesh", player.handPivot.transform);
        player.symbolMesh = Mesh("Symbol", player.handPivot.transform);
        player.lifeBarMatMesh = Mesh("LifeBar", eye.transform);
        player.ammoBarMatMesh = Mesh("AmmoBar", eye.transform);
        player.damageIndicators = Enumerable.Range(0, 4).Select(i => new GameObject("DamageIndicator" + i).AddComponent<Image>()).ToArray();
        // The two colours differ only in alpha, 0.6 against 0.
        player.damageColor = new Color(1, 0, 0, 0.6f);
        player.noDamageColor = new Color(1, 0, 0, 0);
        player.deathObj = new GameObject("DeathScreen");
        // The object starts inactive. Example/Program.cs reports the player as dead exactly when
        // this object is active.
        player.deathObj.SetActive(false);
        player.shotMask = new LayerMask { value = 1 | 1 << EnemyLayer };

        // Weapon 0 is the base weapon and costs no ammo.
        string[] names = { "Claw", "Rifle", "Cannon" };
        // These arrays are parallel and indexed by weapon. For example, index 1 is the Rifle:
        // cooldown 0.1, damage 10, ammo cost 2, speed 50, and shot sound "shot1".
        float[] cooldowns = { 0.3f, 0.1f, 1 }, damages = { 20, 10, 60 }, costs = { 0, 2, 10 }, speeds = { 40, 50, 30 };
        player.weapons = new FPSController.Weapon[3];
        player.symbols = new Texture[3];
        player.symbolColors = new[] { new Color(0, 1, 1), new Color(1, 1, 0), new Color(1, 0, 1) };
        player.shotParticles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The same Texture object is stored both in symbols and in the weapon's symbolTexture.
            player.symbols[i] = new Texture { name = names[i] };
            player.weapons[i] = new FPSController.Weapon { name = names[i], cooldown = cooldowns[i], damage = damages[i], ammoConsume = costs[i],
                symbolTexture = player.symbols[i], projectile = Bolt("Bolt" + i), projectileSpeed = speeds[i], shotSound = "shot" + i };
            // Bolts and effects are registered as prefabs, so they sit outside the scene and only
            // their clones run.
            player.shotParticles[i] = Effect("ShotParticle" + i, 0.2f);
        }

        // Door1 sits in the doorway at z 10 and gets a trigger. Door2 at z 50 gets no trigger.
        level.doors = new[] { MakeDoor("Door1", 10, true), MakeDoor("Door2", 50, false) };
        // Past the first door, more than 30 units from anywhere in the first room, so that they wait for him.
        level.enemies = new[] { MakeEnemy(EnemyBehaviour.EnemyState.agressive, -6, 42), MakeEnemy(EnemyBehaviour.EnemyState.defensive, -2, 44),
            MakeEnemy(EnemyBehaviour.EnemyState.coward, 2, 46), MakeEnemy(EnemyBehaviour.EnemyState.suicide, 6, 42) };
        // Door2 alone is handed the enemies, as their GameObjects.
        level.doors[1].myEnemies = level.enemies.Select(e => e.gameObject).ToArray();

        level.lamps = new LampBehaviour[8];
        for (int i = 0; i < 8; i++)
        {
            // x alternates -10, 10, ... through i % 2 * 20 - 10, and z steps by 8 from 0 to 56.
            // For example, i = 3 gives the lamp (10, 3.5, 24).
            GameObject lamp = Child("Lamp", null, new Vector3(i % 2 * 20 - 10, 3.5f, i * 8));
            lamp.AddComponent<Light>();
            level.lamps[i] = lamp.AddComponent<LampBehaviour>();
        }
        return level;
    }

    // A door across the doorway at z: two sliding leaves, a frame, and, for a trigger door, a trigger in front.
    static Door MakeDoor(string name, float z, bool onTrigger)
    {
        // The root sits 2 units before the doorway, toward the first room. Its 4 by 3 by 2 trigger
        // therefore spans z-3 to z-1, and a player coming from z 0 enters it before reaching the
        // leaves.
        GameObject g = Child(name, null, new Vector3(0, 1.5f, z - 2));
        g.layer = TriggerLayer;
        Door door = g.AddComponent<Door>();
        door.OnTrigger = onTrigger;
        if (onTrigger)
        {
            BoxCollider trigger = g.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(4, 3, 2);
        }
        door.doors = new Transform[2];
        door.closedPoint = new Transform[2];
        door.openPoint = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            // side is -1 for i = 0 and 1 for i = 1. Closed leaves are 2 wide at x ±1 and fill the
            // 4-wide gap. Open points at x ±3 slide them into the walls, which start at x ±2.
            float side = i * 2 - 1;
            door.doors[i] = Box(name + "Leaf", new Vector3(side, 1.5f, z), new Vector3(2, 3, 0.5f)).transform;
            door.doors[i].gameObject.AddComponent<NavMeshObstacle>().size = new Vector3(2, 3, 0.5f);
            door.closedPoint[i] = Child("Closed", null, new Vector3(side, 1.5f, z)).transform;
            door.openPoint[i] = Child("Open", null, new Vector3(side * 3, 1.5f, z)).transform;
        }
        // The frame is raised to y 3.5, just above the 3-high opening.
        door.doorFrame = Mesh(name + "Frame", null);
        door.doorFrame.transform.position = new Vector3(0, 3.5f, z);
        return door;
    }

    static EnemyBehaviour MakeEnemy(EnemyBehaviour.EnemyState state, float x, float z)
    {
        // The object is named after its state, so the four enemies get distinct names. It stands
        // at y 1.55, the same height as the player.
        GameObject body = Child(state.ToString(), null, new Vector3(x, 1.55f, z));
        body.AddComponent<NavMeshAgent>();
        EnemyBehaviour enemy = body.AddComponent<EnemyBehaviour>();
        enemy.myState = state;
        enemy.life = 100;
        enemy.hurtSound = "growl";
        enemy.deathSound = "death";
        enemy.playerMask = new LayerMask { value = 1 | 1 << PlayerLayer };
        enemy.myGraphic = Mesh("Graphic", body.transform);
        // Each body part is kinematic, so physics does not move it.
        enemy.partsPivot = Child("Parts", body.transform, Vector3.zero);
        enemy.bodyParts = new Rigidbody[2];
        for (int i = 0; i < 2; i++)
        {
            enemy.bodyParts[i] = Mesh("Part", enemy.partsPivot.transform).AddComponent<Rigidbody>();
            enemy.bodyParts[i].isKinematic = true;
        }
        // The body box spans y -1.2 to 0.6 around the enemy's centre, and the head box spans 0.6
        // to 1.2, so the two meet without overlapping. Only the head is marked weak.
        AddHitArea(enemy, "Body", new Vector3(0, -0.3f, 0), new Vector3(1, 1.8f, 1), false);
        AddHitArea(enemy, "Head", new Vector3(0, 0.9f, 0), Vector3.one * 0.6f, true);
        // This is the damage for every state but suicide, which raises it to 40 below.
        enemy.myDamage = 10;
        // Only the aggressive enemy gets a muzzle, a projectile and a cooldown.
        if (state == EnemyBehaviour.EnemyState.agressive)
        {
            enemy.canShot = true;
            enemy.shotPoint = new[] { Child("Muzzle", body.transform, new Vector3(0, 0.5f, 0)).transform };
            enemy.projectile = Bolt("EnemyBolt");
            enemy.myShotSpeed = 20;
            enemy.shotCooldown = 1;
        }
        if (state == EnemyBehaviour.EnemyState.suicide)
        {
            // Its 9 by 4 by 9 trigger goes on the trigger layer so that it blocks neither mask.
            // Its hit areas are separate child objects that keep layer 9.
            body.layer = TriggerLayer;
            BoxCollider area = body.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(9, 4, 9);
            enemy.myDamage = 40;
            enemy.explosion = Effect("Explosion", 1);
        }
        return enemy;
    }

    static void AddHitArea(EnemyBehaviour owner, string name, Vector3 localPosition, Vector3 size, bool weak)
    {
        // Hit areas go on layer 9 so that shotMask includes them. Projectile looks for the HitArea
        // component on whatever collider it enters.
        GameObject area = Child(name, owner.transform, localPosition);
        area.layer = EnemyLayer;
        area.AddComponent<BoxCollider>().size = size;
        HitArea hitArea = area.AddComponent<HitArea>();
        hitArea.myOwner = owner;
        hitArea.isWeak = weak;
    }

    static GameObject Bolt(string name)
    {
        // The small trigger box is what makes Projectile.OnTriggerEnter fire when a bolt touches
        // something.
        GameObject bolt = new GameObject(name) { layer = TriggerLayer };
        BoxCollider box = bolt.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * 0.2f;
        bolt.AddComponent<Projectile>();
        bolt.AddComponent<KillByTime>();
        Host.Prefab(bolt);
        return bolt;
    }

    static GameObject Effect(string name, float duration)
    {
        GameObject effect = new GameObject(name);
        effect.AddComponent<ParticleSystem>().duration = duration;
        effect.AddComponent<ParticleKiller>();
        Host.Prefab(effect);
        return effect;
    }

    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        // The box is a root object placed by world position, with a collider the size of the wall.
        GameObject box = Mesh(name, null);
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    static GameObject Mesh(string name, Transform parent)
    {
        GameObject mesh = Child(name, parent, Vector3.zero);
        // Only a Renderer is added: art is a blank placeholder, so there is no mesh data.
        mesh.AddComponent<Renderer>();
        return mesh;
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // The parent property keeps the object's world pose, so the offset is set after it. That
        // makes localPosition relative to the parent; with a null parent it is a world position.
        child.transform.parent = parent;
        child.transform.localPosition = localPosition;
        return child;
    }
}
