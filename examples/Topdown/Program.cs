// The start: Unity's part for the topdown game. It registers the assets and the scene (TopdownGame), starts the engine
// stand-in, then runs the frames and feeds the input that each line asks for, printing a status line after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.UI;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        TopdownGame.Start();
        Console.WriteLine(Status());
        using (var input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
            Run(input, Console.Out);
    }

    /// <summary>
    /// A line is a frame count with optional h= and v= (movement axes), mouse=x,y (screen point) and fire=0|1 (left
    /// button), which stay until changed; or "click x,y", a tap at a screen point followed by one frame. # starts a
    /// comment.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        float h = 0, v = 0;
        var mouse = Vector2.zero;
        var fire = false;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var parts = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            if (parts[0] == "click")
            {
                Host.Click(Point(parts[1]));
                Host.Step();
            }
            else
            {
                foreach (var pair in parts.Skip(1).Select(p => p.Split('=')))
                {
                    switch (pair[0])
                    {
                        case "h": h = Number(pair[1]); break;
                        case "v": v = Number(pair[1]); break;
                        case "mouse": mouse = Point(pair[1]); break;
                        case "fire": fire = pair[1] == "1"; break;
                        default: throw new FormatException("Unknown input: " + pair[0]);
                    }
                }
                Host.SetAxis("Horizontal", h);
                Host.SetAxis("Vertical", v);
                Host.SetMouse(mouse, fire);
                Host.Step(int.Parse(parts[0]));
            }
            output.WriteLine(Status());
        }
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static Vector2 Point(string s)
    {
        var xy = s.Split(',');
        return new Vector2(Number(xy[0]), Number(xy[1]));
    }

    /// <summary>
    /// Frame, ship position and health, the seated alien, aliens left, destination, open dialogues and panels, and
    /// what the devices played since the last line.
    /// </summary>
    public static string Status()
    {
        var manager = GameManagerTopdown.Instance;
        var ship = manager.Player;
        var position = ship.transform.position;
        var seat = ship.SeatAlienInfo?.Character.name ?? (ship.SeatAlien != null ? ship.SeatAlien.name : "-");
        var target = ship.UIDestinationArrow.Target;
        var open = UnityEngine.Object.FindObjectsOfType<UIElementBase>().Where(e => e.State != UIElementState.Closed)
            .Select(e => e.ExplicitID == "default" ? e.GetType().Name : e.GetType().Name + ":" + e.ExplicitID);
        var status = string.Format(CultureInfo.InvariantCulture,
            "frame {0} | ship ({1:F2}, {2:F2}) hp {3} | seat {4} | aliens {5} | dest {6} | open [{7}] | played [{8}]",
            Host.Frame, position.x, position.y, ship.CurrentHealth, seat, manager.WorldMap.Aliens.Count,
            target != null ? target.name : "-", string.Join(", ", open), string.Join(", ", Host.Played));
        Host.Played.Clear();
        return status;
    }
}
