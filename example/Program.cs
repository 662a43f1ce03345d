// The engine's part: builds the level, then plays it from typed commands, one a line, and prints what the
// screen would show after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Setting the invariant culture makes the interpolated numbers printed below use '.' whatever the
// machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Level level = Level.Build();
// This is the level's first frame, which Build leaves to its caller; it runs Awake and Start of
// every level script.
Host.Frames(1);
string line;
// The loop ends at end of input or once something has called Application.Quit.
while (!Host.Quit && (line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A word that is not a number makes float.Parse throw.
    float Arg(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
    // The case key joins the first word and the word count. For example, "move 1 0 10" gives
    // "move4". A wrong argument count, or an empty line (null + 0 gives "0"), falls to default.
    switch (word.FirstOrDefault() + word.Length)
    {
        case "wait2":
            Host.Frames((int)Arg(1));
            break;
        case "move4":
            Controls.Move(Arg(1), Arg(2), (int)Arg(3));
            break;
        case "turn3":
            Controls.Turn(Arg(1), Arg(2));
            break;
        case "fire2":
            Controls.Fire((int)Arg(1));
            break;
        // The guard sends a word that names no KeyCode to the help text.
        case "key2" when Enum.TryParse(word[1], out KeyCode key):
            Controls.Key(key);
            break;
        case "life1":
            Console.WriteLine(level.player.GetLife());
            break;
        case "ammo1":
            Console.WriteLine(level.player.GetAmmo());
            break;
        case "weapon2":
            level.player.GetWeapon((int)Arg(1));
            break;
        default:
            Console.WriteLine("commands: wait N | move V H N | turn X Y | fire N | key Alpha1|Alpha2|Alpha3|Escape | life | ammo | weapon N");
            // continue skips the status report, so help is printed alone.
            continue;
    }
    FPSController p = level.player;
    Console.WriteLine($"time {Time.time:F2}");
    Console.WriteLine($"player {p.transform.position} facing {p.transform.eulerAngles.y:F0} life {p.currentLife} ammo {p.currentAmmo} weapon {p.currentWeapon} {(p.deathObj.activeSelf ? "dead" : "alive")}");
    // The bool conversion skips destroyed enemies.
    foreach (EnemyBehaviour e in level.enemies.Where(e => e))
    {
        Console.WriteLine($"enemy {e.myState} life {e.life} at {e.transform.position}");
    }
    foreach (Door d in level.doors)
    {
        Console.WriteLine($"door {d.name} {(d.open ? "open" : "closed")}");
    }
    Console.WriteLine("lamps " + string.Join(" ", level.lamps.Where(l => l).Select(l => l.GetComponent<Light>().intensity.ToString("F2"))));
    Console.WriteLine($"objects {Host.Count}");
}
