// The start: plays the engine's part for the game's scripts. It opens the scenes, reads one command a line
// from standard input and calls what Unity's Input System would call; `wait N` steps N frames of 1/60 s and
// prints the state. See the README for the commands.
using System;
using System.Globalization;
using System.Linq;
using Taste.Example;
using UnityEngine;
using UnityEngine.InputSystem;
using Phase = UnityEngine.InputSystem.InputActionPhase;

var quit = false;
Application.quitting += () => quit = true;
Game.Start();

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault())
    {
        case "move":
            var value = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
            Game.Player.InputMovement(new InputAction.CallbackContext(Phase.Performed, value));
            break;
        case "stop":
            Game.Player.InputMovement(new InputAction.CallbackContext(Phase.Canceled, Vector2.zero));
            break;
        case "run":
            Game.Player.InputRun(new InputAction.CallbackContext(Phase.Started));
            break;
        case "walk":
            Game.Player.InputRun(new InputAction.CallbackContext(Phase.Canceled));
            break;
        case "interact":
            Game.Player.InputInteract(new InputAction.CallbackContext(Phase.Started));
            break;
        case "home":
            Game.Player.InputReturnHome(new InputAction.CallbackContext(Phase.Started));
            break;
        case "esc":
            Engine.Press(KeyCode.Escape);
            Engine.Step();
            break;
        case "wait":
            for (var frame = int.Parse(words[1]); frame > 0 && !quit; frame--)
                Engine.Step();
            PrintState();
            break;
        case null:
            break;
        default:
            Console.WriteLine($"Unknown command: {line}");
            break;
    }
}

void PrintState()
{
    var puppet = Game.Puppet;
    var camera = Game.LiveCamera;
    var curtain = Game.Player.CoreDirector.TransitionDirector.Curtain.color.a;
    Console.WriteLine(FormattableString.Invariant(
        $"t={Time.time:F2} level={Game.Player.CoreDirector.StageDirector.CurrentActiveLevel.SceneName} puppet={(Vector2)puppet.transform.position} facing={puppet.FacingDirection} order={puppet.SpriteRenderer.sortingOrder} camera={camera.name}->{camera.Follow?.name ?? "none"} curtain={curtain:F2} locked={puppet.IsLocked}"));
}
