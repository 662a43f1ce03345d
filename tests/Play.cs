using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the level with a wiped save; example/Controls.cs plays it as example/Program.cs does.
static class Play
{
    public static Level Start()
    {
        Level level = Level.Build();
        level.player.RESETSAVE = true;
        Host.Frames(1);
        return level;
    }
}
