/*
 * Plays the tutorial's target practice round with simulated input. The checks cover box hits,
 * heat, the 42mm and missile shots, moving and looking, pause, and the final score line. Practice
 * looks up the round component on each use, so counters such as totalbullets and boxhit are
 * current when read. The second test moves every box out of reach to check the heat-limited fire
 * rate and the result without hits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
    static TargetPracticeRound Practice => Get<TargetPracticeRound>("TargetPracticeRound");

    [Fact]
    public void Job18_TargetPractice()
    {
        Host.Start("Tutorial");
        Do("click Start");
        Assert.Null(Host.Find("Star"));
        Place("Box0", new Vector3(0, 1, -7));
        Do("hold Mouse0 0.3", "wait 0.2");
        // Box0 stands in the line of fire. 0.3 s of fire spends 3 bullets for 1 to 3 hits and
        // leaves the heat bar at 210/240.
        Assert.Equal(3f, Practice.totalbullets);
        Assert.InRange(Practice.boxhit, 1, 3);
        Assert.NotEqual(new Vector3(0, 1, -7), Host.Find("Box0").transform.position);
        Assert.Equal("HeatBar: 210/240", Show("HeatBar"));
        // Space with F fires a 42mm, counted as the fourth bullet.
        Do("hold Space 0.02", "hold F 0.15");
        Assert.Equal(4f, Practice.totalbullets);
        Assert.NotNull(Host.Find("42mm(Clone)"));

        Do("hold L 0.02");
        var missile = Host.Find("MIsil(Clone)").transform;
        Do("wait 0.15");
        float pitch = missile.eulerAngles.x;
        Do("wait 0.15");
        // The missile's pitch grows while it flies, and it is gone within 0.8 s.
        Assert.True(missile.eulerAngles.x > pitch);
        Do("wait 0.5");
        Assert.Null(Host.Find("MIsil(Clone)"));

        var body = Host.Find("Player").transform;
        Do("hold W 0.5");
        Assert.True(body.position.z > -10);
        Do("hold Space 0.02");
        Assert.True(body.position.y > 1);
        Do("hold P 0.02");
        Assert.Equal(180, body.eulerAngles.y, 1);
        Do("axis Mouse X 1 0.5");
        // Mouse X 1 for 0.5 s turns the camera to yaw 60, and the camera sits 0.5 above the body.
        Assert.Equal(60, Host.Find("Camera").transform.eulerAngles.y, 1);
        Assert.Equal(body.position + new Vector3(0, 0.5f, 0), Host.Find("Camera").transform.position);
        Do("hold Escape 0.02");
        Assert.NotNull(Host.Find("Pause"));

        Do("wait 14");
        // Accuracy is hits out of 5 bullets; e.g. 3 hits give 60% and a score of 180.
        float accuracy = Practice.boxhit / 5f * 100;
        Assert.Equal($"Timer: \"0.0000 |  Boxes hit: {Practice.boxhit} |  Bullets used:5 |  Accuracy: {accuracy}%  |  Score: (Accuracy * boxes hit) = {accuracy * Practice.boxhit}\"", Show("Timer"));
        Assert.NotNull(Host.Find("Star"));
    }

    [Fact]
    public void Practice_HeatStopsTheGunAndResultNeedsHits()
    {
        Host.Start("Tutorial");
        Do("click Start");
        for (int k = 0; k < 3; k++) Place("Box" + k, new Vector3(20, 0, k));
        Do("hold Mouse0 5");
        int fired = (int)Practice.totalbullets;
        Do("hold Mouse0 2");
        // Two more seconds of fire add only 6 to 10 bullets once heat has built up.
        Assert.InRange(Practice.totalbullets - fired, 6, 10);
        Do("wait 10");
        Assert.False(Practice.timing);
        // The round has stopped, and with no box hit the timer shows no accuracy; the star still
        // appears.
        Assert.DoesNotContain("Accuracy", Show("Timer"));
        Assert.NotNull(Host.Find("Star"));
    }
}
