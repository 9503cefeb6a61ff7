using System;
using UnityEngine;

// The start: loads the scene and runs commands from standard input until its end or Application.Quit.
Host host = new Host();
string line;
while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
{
    host.Do(line);
}
