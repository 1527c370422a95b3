using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class CScratch
{
    readonly ITestOutputHelper o;
    public CScratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Run()
    {
        foreach (var down in new[] { "hold", "key Submit down", "release" })
        {
            Play.Run(Pilot.PlayedBefore(), "wait 5", "click Play", down);
            var manager = UnityEngine.Object.FindObjectOfType<PlayerManager>();
            for (int i = 0; i < 15; i++) { Play.Commands("wait 0.1"); o.WriteLine(down + " " + string.Join(" ", new[] { manager.playerBlue, manager.playerGreen, manager.playerRed, manager.playerYellow }.Where(p => p.active).Select(p => p.transform.position.y)) + " " + GameInput.Instance.input.value); }
        }
    }
}
