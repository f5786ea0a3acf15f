// The host's console: one typed command a line from standard input; after each, what the game
// printed, played, opened or asked the stand-ins since the last command.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private const string Help = @"commands:
  run N                  run N frames (60 a second)
  wait S                 run S seconds
  press KEY [S]          press a key (W, A, S, D, R, F3, F9, F11, ...) and run S seconds (0.25)
  hold KEY | release KEY hold a key down until released
  click PATH [S]         click a button or toggle at its centre (spaces allowed in PATH), then run S seconds (1)
  set PATH VALUE         set a slider (0..1), toggle (on/off), text field or drop-down (option)
  mouse down B X Y       press mouse button B (0 left, 1 right, 2 middle) at screen point X Y
  mouse move X Y         move the pointer (960x540 screen, from the bottom left)
  mouse up B             release mouse button B
  show                   print the active UI and the world's cells and actors
  help | quit
PATH is a scene path (UI/Views/SplashView/StartButton) or one below UI/Views (SplashView/StartButton).
World legend: . grass  # wall  ' ' empty  D/d door closed/open  b g r key doors  c cracked wall
  i ice  l lava  w water  s water stone  @ player  O boulder  * gem  B G R keys  X bomb
  H hugger  M marcher  S spider  Q squidy  % explosion";

        public static void Main()
        {
            var host = Host.Boot();
            Flush();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "quit") break;
                try
                {
                    Execute(host, words, line.Trim());
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
                {
                    Console.WriteLine("  ? " + (e is IndexOutOfRangeException ? "missing argument; type help" : e.Message));
                }
                Flush();
            }
        }

        private static void Execute(Host host, string[] w, string line)
        {
            float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            KeyCode Key(int i) => Enum.Parse<KeyCode>(w[i], true);
            switch (w[0])
            {
                case "help": Console.WriteLine(Help); break;
                case "run": for (var i = 0; i < int.Parse(w[1]); i++) host.Frame(); break;
                case "wait": host.Run(F(1)); break;
                case "press": host.Press(Key(1), w.Length > 2 ? F(2) : 0.25f); break;
                case "hold": Input.SetKey(Key(1), true); host.Frame(); break;
                case "release": Input.SetKey(Key(1), false); host.Frame(); break;
                case "click":
                    var seconds = 1f;
                    var timed = w.Length > 2 && float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
                    var path = line.Substring(6, line.Length - 6 - (timed ? w[w.Length - 1].Length : 0)).Trim();
                    var refusal = host.Click(path);
                    if (refusal != null) Console.WriteLine("  ? " + path + " " + refusal);
                    else host.Run(timed ? seconds : 1f);
                    break;
                case "set":
                    var value = line.Substring(line.IndexOf(w[1], StringComparison.Ordinal) + w[1].Length).Trim();
                    if (!host.Set(w[1], value)) Console.WriteLine("  ? " + w[1] + " is not shown");
                    break;
                case "mouse" when w[1] == "down": host.MouseDown(int.Parse(w[2]), F(3), F(4)); break;
                case "mouse" when w[1] == "move": host.MouseMove(F(2), F(3)); break;
                case "mouse" when w[1] == "up": host.MouseUp(int.Parse(w[2])); break;
                case "show": Console.Write(host.Show()); break;
                default: Console.WriteLine("  ? unknown command " + w[0] + "; type help"); break;
            }
        }

        private static void Flush()
        {
            foreach (var record in Engine.Records) Console.WriteLine("  " + record);
            Engine.Records.Clear();
        }
    }
}
