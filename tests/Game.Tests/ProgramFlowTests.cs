using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class ProgramFlowTests
    {
        [Fact]
        public void FirstLoadCountsItsDelayDownThenBringsUpTheTitleScreen()
        {
            Play.Start(toTitle: false);
            Assert.Equal(new[] { "First Load" }, Play.Scenes());
            Play.Frames(50);
            Assert.Equal(new[] { "First Load" }, Play.Scenes());
            Play.Frames(20);
            Assert.Equal(new[] { "[Systems]", "[Main][Particles]", "[Shared][Camera]", "[Level1][Bg]", "[Title][Menu]" }, Play.Scenes());
            Assert.Equal("Start", Play.Selected());
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
