using System.Linq;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test builds a scene of play/ afresh and drives it with the same typed commands a user types.
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            Host.Output = null;
            Host.Reset();
        }

        protected static void MainScene() => Play.MainScene.Build();

        protected static void PrototypesScene() => Play.PrototypesScene.Build();

        // Runs the commands and returns what they printed.
        protected static string Do(params string[] commands)
        {
            int from = Host.Log.Count;
            foreach (var command in commands)
            {
                CommandReader.Execute(command);
            }
            return string.Join("\n", Host.Log.Skip(from));
        }

        protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

        protected static int Count(string printed) => Host.Log.Count(line => line.Contains(printed));
    }
}
