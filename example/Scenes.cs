// The host's part: builds the scenes Menu, SampleScene and Wheel in code, as the engine would load them.
// Missing art is a blank placeholder: plain objects, plain colours.
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Suffixes for the eight player names and for GameManager's fields playerOne to playerEight,
    /// which reflection fills by these exact names.
    /// </summary>
    static readonly string[] numbers = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight" };

    public static void Register()
    {
        // Assigning by key replaces any earlier entry, so Register can run before every Start.
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["SampleScene"] = SampleScene;
        Engine.scenes["Wheel"] = Wheel;
    }

    static void Menu()
    {
        // Wire gives Sounds one child AudioSource for each public AudioSource field, and UIManager
        // one child Text for each public Text field.
        Wire<AudioSource>(Make("Sounds").AddComponent<Sounds>());
        Wire<Text>(Make("UIManager").AddComponent<UIManager>());
        var manager = Make("GameManager").AddComponent<GameManager>();
        var arrow = Make("arrow");
        arrow.AddComponent<Rigidbody>();
        arrow.AddComponent<MeshRenderer>();
        arrow.AddComponent<Collider>();
        // The trail is a child of arrow, so it goes into the prefab along with it.
        Make("trail", arrow.transform).AddComponent<ParticleSystem>();
        var laser = Make("laser", tag: "Laser");
        // A thin bar twenty units long along x.
        laser.transform.localScale = new Vector3(20, 0.5f, 0.5f);
        laser.AddComponent<Collider>();
        laser.AddComponent<LaserHit>();
        // Both are built in full before Prefab takes them and their children out of the scene, so
        // Load never wakes them and only their instantiated copies run.
        Engine.Prefab(arrow);
        Engine.Prefab(laser);
        var laserCharge = Effect("laserCharge", 0.5f);
        var laserShot = Effect("laserShot", 0.3f);
        for (int i = 0; i < 8; i++)
        {
            // Team A's players are blue, team B's red
            var color = i % 2 == 0 ? new Color(0, i / 8f, 1) : new Color(1, i / 8f, 0);
            // Green rises with i while even indices are blue and odd ones red: i = 0 gives (0, 0,
            // 1), i = 1 gives (1, 0.125, 0) and i = 7 gives (1, 0.875, 0), so no two players share
            // a colour.
            var player = PlayerPrefab("Player" + numbers[i], color);
            // Every player prefab shares the same arrow, laser and effect prefabs.
            player.arrow = arrow;
            player.laser = laser;
            player.laserCharge = laserCharge;
            player.laserShot = laserShot;
            // GetField needs a public field named player plus the number word; a missing one gives
            // null and SetValue then throws.
            typeof(GameManager).GetField("player" + numbers[i]).SetValue(manager, player.gameObject);
        }
        var joining = Make("PlayerInputManager");
        // playerOne was filled at i = 0 in the loop, so this line must come after the loop or the
        // prefab would be null.
        joining.AddComponent<PlayerInputManager>().playerPrefab = manager.playerOne;
        joining.AddComponent<Helper>();
        // Spawn platforms four units apart: team A at x = -4, -8, -12 and -16, team B at 4, 8, 12
        // and 16, each tagged with its own name and with an untagged shield.
        for (int n = 1; n <= 4; n++)
        {
            Platform("TeamA" + n + "Spawnpoint", "TeamA" + n + "Spawnpoint", -4 * n, "Untagged");
            Platform("TeamB" + n + "Spawnpoint", "TeamB" + n + "Spawnpoint", 4 * n, "Untagged");
        }
        // The ceiling above the menu platforms
        var ceiling = Make("Ceiling", null, 0, 6);
        // Forty wide at y = 6, enough to span every platform, the outermost of which reach about x
        // = 17.5 on each side.
        ceiling.transform.localScale = new Vector3(40, 1, 1);
        ceiling.AddComponent<Collider>();
    }

    static void SampleScene()
    {
        Wire<Text>(Make("UIManager").AddComponent<UIManager>());
        var manager = Make("GameManager").AddComponent<GameManager>();
        var orb = Make("orb", null, 0, 4, "Orb");
        orb.AddComponent<Collider>();
        orb.AddComponent<Orb>().speed = 0.5f;
        manager.orb = Engine.Prefab(orb);
        var shieldOrb = Make("shieldOrb", null, 0, 8, "ShieldOrb");
        shieldOrb.AddComponent<Collider>();
        shieldOrb.AddComponent<ShieldOrb>().speed = 0.5f;
        manager.shieldOrb = Engine.Prefab(shieldOrb);
        // GameManager receives the effects' objects, not their ParticleSystem components.
        manager.orbSpawnParticles = Effect("orbSpawnParticles", 1f).gameObject;
        manager.shieldOrbSpawnParticles = Effect("shieldOrbSpawnParticles", 1f).gameObject;
        for (int n = 1; n <= 4; n++)
        {
            // For each row n, team A's platform sits left at -4n and team B's right at 4n, with
            // names such as plattform_L1 and shield tags ShieldTeamA or ShieldTeamB.
            foreach (var (team, side, x) in new[] { ("A", "L", -4 * n), ("B", "R", 4 * n) })
            {
                var platform = Platform("plattform_" + side + n, "Platform", x, "ShieldTeam" + team);
                // Hidden from the start: Load wakes only active objects, so these platforms'
                // components are not woken until SetActive(true).
                platform.SetActive(false);
                // The platform's name is also the GameManager field it fills, so each of the eight
                // names needs a public field of that name.
                typeof(GameManager).GetField(platform.name).SetValue(manager, platform);
                // A bare marker one unit above its platform, tagged with its own name so it can be
                // found by tag.
                Make("Team" + team + n + "Spawnpoint", null, x, 1, "Team" + team + n + "Spawnpoint");
            }
        }
        // A wide floor at y = -10, below every platform.
        var death = Make("Death", null, 0, -10, "Death");
        death.transform.localScale = new Vector3(40, 1, 1);
        death.AddComponent<Collider>();
        Make("PlatformManager").AddComponent<PlatformManager>();
    }

    static void Wheel()
    {
        var wheel = Make("wheel");
        wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 2f;
        controller.motionVectorRenderer = Make("motionVectors", wheel.transform).AddComponent<MeshRenderer>();
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var made = new GameObject(name);
        // localPosition is set only after the parent, because setting parent keeps the old world
        // position; so x and y count from the parent, and z is always 0.
        made.tag = tag;
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    // Each public T field of the script gets a child object of the field's name holding a T
    static void Wire<T>(MonoBehaviour script) where T : Component, new()
    {
        // GetFields with no flags lists only public fields, and the field type must equal T
        // exactly.
        foreach (var field in script.GetType().GetFields())
        {
            if (field.FieldType == typeof(T))
            {
                field.SetValue(script, Make(field.Name, script.transform).AddComponent<T>());
            }
        }
    }

    static ParticleSystem Effect(string name, float duration)
    {
        var effect = Make(name);
        var particles = effect.AddComponent<ParticleSystem>();
        // Instantiate copies an engine component's fields, so every copy of this effect keeps this
        // duration.
        particles.duration = duration;
        effect.AddComponent<DestroyOnDeath>();
        Engine.Prefab(effect);
        return particles;
    }

    // Turned so that its forward axis points up; a shield and its spinning particles below it
    static GameObject Platform(string name, string tag, float x, string shieldTag)
    {
        var platform = Make(name, null, x, 0, tag);
        // Euler(-90, 0, 0) is a quarter turn about x, which takes the forward axis (0, 0, 1) to
        // (0, 1, 0).
        platform.transform.rotation = Quaternion.Euler(-90, 0, 0);
        platform.transform.localScale = new Vector3(3, 0.5f, 1);
        platform.AddComponent<Collider>();
        var material = platform.AddComponent<MeshRenderer>().material;
        material.color = new Color(0.6f, 0.6f, 0.6f);
        // A grey body with a fainter grey stored under _EmissionColor.
        material.SetColor("_EmissionColor", new Color(0.2f, 0.2f, 0.2f));
        platform.AddComponent<Platform>().moveUpSpeed = 5f;
        // The shield carries the team's shield tag and starts with its collider disabled.
        Make(name + "_shield", platform.transform, tag: shieldTag).AddComponent<SphereCollider>().enabled = false;
        var particles = Make(name + "_shieldParticles", platform.transform);
        particles.AddComponent<Rotationscript>().rotationspeed = 90f;
        // With playOnAwake off, the shield particles do not start when the platform wakes.
        particles.AddComponent<ParticleSystem>().playOnAwake = false;
        return platform;
    }

    static Player PlayerPrefab(string name, Color color)
    {
        var body = Make(name);
        body.AddComponent<Collider>();
        // Freezing z position and all rotation keeps the body moving in the x-y plane without
        // turning.
        body.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        body.AddComponent<Animator>();
        var player = body.AddComponent<Player>();
        body.AddComponent<PlayerSelection>();
        player.moveSpeed = 5f;
        player.jumpStrength = 250f;
        player.minCharge = 200f;
        player.maxCharge = 1000f;
        player.chargeSpeed = 800f;
        // The bow sits half a unit right of and half a unit above the body's centre.
        player.bow = Make("bow", body.transform, 0.5f, 0.5f);
        // The arrow flies along the spawn point's down axis: ahead
        player.arrowSpawnPoint = Make("arrowSpawnPoint", player.bow.transform, 0.5f);
        // A 90-degree turn about z takes the down axis (0, -1, 0) to (1, 0, 0), the side of the
        // body where the bow is.
        player.arrowSpawnPoint.transform.localRotation = Quaternion.Euler(0, 0, 90);
        player.particleSpawnPoint = Make("particleSpawnPoint", player.bow.transform, 0.5f);
        player.headCollider = Make("headCollider", body.transform, 0, 0.25f);
        player.bodyCollider = Make("bodyCollider", body.transform, 0, -0.25f);
        // Head and body are half-scale children at y = 0.25 and -0.25, each with its own Collider.
        foreach (var part in new[] { player.headCollider, player.bodyCollider })
        {
            part.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            part.AddComponent<Collider>();
        }
        for (int i = 0; i < 5; i++)
        {
            // Five dots 0.2 apart, x running from -0.4 at i = 0 to 0.4 at i = 4, one unit above
            // the body; chargeDots must already hold at least five slots.
            player.chargeDots[i] = Make("chargeDot" + (i + 1), body.transform, 0.2f * i - 0.4f, 1);
            player.chargeDots[i].AddComponent<SpriteRenderer>();
            player.chargeDots[i].SetActive(false);
        }
        // Each player gets its own named materials; nothing here puts them on a renderer.
        player.ownColor = new Material { name = name + "Color", color = color };
        player.arrowMaterial = new Material { name = name + "Arrow" };
        Engine.Prefab(body);
        return player;
    }
}
