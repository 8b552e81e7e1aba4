/*
 * Builds the prototypes scene if any argument equals "prototypes", and the main scene otherwise.
 * It then runs one Host frame, prints the command list and reads commands from standard input.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            bool prototypes = args.Contains("prototypes");
            if (prototypes)
            {
                PrototypesScene.Build();
            }
            else
            {
                MainScene.Build();
            }
            Host.Frame();
            Host.Print($"{(prototypes ? "Prototypes" : "Main")} scene ready. Commands: wait S, press|hold|release NAME, axis NAME V, aim NAME, point NAME [X Y Z], click, unclick, show [NAME]");
            CommandReader.Run(Console.In);
        }
    }
}
