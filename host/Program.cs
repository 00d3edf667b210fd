// The start of the game here: registers the build's scenes, loads the main menu and runs frames at
// 30 a second while it reads typed commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Execute(string line)
    {
        try
        {
            string output = Commands.Run(line);
            if (output != null) Console.WriteLine(output);
        }
        catch (Exception e) { Console.WriteLine("Command failed: " + e.Message); }
    }

    static int Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame(1f / 30f);
        if (Console.IsInputRedirected)
        {
            // Piped in, each command is the input of the next frame, and only wait lets more time pass.
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
            {
                Execute(line);
                if (!Engine.quit) Engine.Frame(1f / 30f);
            }
            Application.Quit();
            return 0;
        }

        // Typed at a terminal, frames run in real time while the commands come in.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        var clock = Stopwatch.StartNew();
        long frame = 0;
        while (!Engine.quit)
        {
            while (!Engine.quit && lines.TryTake(out string line)) Execute(line);
            if (lines.IsCompleted) Application.Quit();
            if (Engine.quit) break;
            Engine.Frame(1f / 30f);
            frame++;
            Thread.Sleep(Math.Max(0, (int)(frame * 1000 / 30 - clock.ElapsedMilliseconds)));
        }
        return 0;
    }
}
