/*
 * Starts a career race or opens the Game scene, then works the props and helpers on it directly.
 * SendMessage delivers trigger, collision and mouse events by hand, Play.Frames lets game time
 * pass, and reflection reaches private members. The tests cover obstacles coming loose and being
 * reset, the car pushing street objects, the velocity damper, random looks, mission points,
 * sounds, timer text, editor helpers and the text manager.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PropsTests : TestGame
{
    [Fact]
    public void ObstaclesComeLooseAndAreSetBack()
    {
        StartRace(GameMode.Career, 1);
        GameObject barrel = Play.Find("Obstacles/Barrel"), cone = Play.Find("Obstacles/Cone");
        Vector3 start = barrel.transform.position;
        cone.SendMessage("OnTriggerEnter", barrel.GetComponent<Collider>());
        Play.Frames(Play.FrameTime);
        // One frame after the cone's trigger meets the barrel, the cone is expected to be gone.
        // The car's collider on the barrel's trigger makes the barrel non-kinematic and turns that
        // trigger off.
        Assert.False(cone);
        barrel.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        Assert.False(barrel.GetComponent<Rigidbody>().isKinematic);
        Assert.False(barrel.GetComponents<Collider>().Single(c => c.isTrigger).enabled);

        barrel.transform.position += Vector3.right * 5;
        // Turning the Obstacles parent off and on is expected to put the moved barrel back at its
        // start.
        Play.Find("Obstacles").SetActive(false);
        Play.Find("Obstacles").SetActive(true);
        Assert.Equal(start, barrel.transform.position);
    }

    [Fact]
    public void TheCarPushesStreetObjectsOnce()
    {
        StartRace(GameMode.Career, 1);
        GameObject barrel = Play.Find("Obstacles/Barrel");
        // The Rigidbody is removed first, so the push must add a new one. With the car moving at
        // 10 along x, the new body gets mass 30, a positive x velocity and layer 0, which the
        // LayerMask table names Default.
        Object.DestroyImmediate(barrel.GetComponent<Rigidbody>());
        Game.player.playerRigidbody.velocity = new Vector3(10, 0, 0);
        Car.SendMessage("OnCollisionEnter", new Collision(new ContactPoint { otherCollider = barrel.GetComponent<Collider>() }));
        Rigidbody pushed = barrel.GetComponent<Rigidbody>();
        Assert.Equal(30f, pushed.mass);
        Assert.False(pushed.isKinematic);
        Assert.True(pushed.velocity.x > 0);
        Assert.Equal(0, barrel.layer);
    }

    [Fact]
    public void KostilBodyDampsAVelocityJump()
    {
        StartRace(GameMode.Career, 1);
        Rigidbody body = Game.player.playerRigidbody;
        // Ten frames raise the speed by 0.4 each, a step the damper lets through, ending at 4.
        for (int step = 1; step <= 10; step++)
        {
            body.velocity = new Vector3(0.4f * step, 0, 0);
            Play.Frames(Play.FrameTime);
        }
        Assert.Equal(4f, body.velocity.x, 3);
        // A jump from 4 to 4.8 should settle at 3.6 after 0.2 seconds; a jump to 10 from there
        // should give 3.6 times 0.81, that is 2.916.
        body.velocity = new Vector3(4.8f, 0, 0);
        Play.Frames(0.2f);
        Assert.Equal(3.6f, body.velocity.x, 3);
        body.velocity = new Vector3(10, 0, 0);
        Play.Frames(0.2f);
        Assert.Equal(3.6f * 0.81f, body.velocity.x, 3);
        kostilBody damper = Car.GetComponent<kostilBody>();
        // After off, on and off again, the damper is expected to leave a jump to 10 untouched.
        damper.enabled = false;
        damper.enabled = true;
        damper.enabled = false;
        body.velocity = new Vector3(10, 0, 0);
        Play.Frames(0.2f);
        Assert.Equal(10f, body.velocity.x, 3);
    }

    [Fact]
    public void CarsAndRidersGetTheirLooksFromTheirLists()
    {
        StartRace(GameMode.Career, 1);
        RandomATV atv = Car.GetComponent<RandomATV>();
        Assert.Contains(atv.renderers[0].GetComponent<MeshFilter>().sharedMesh, atv.meshs[0].meshs);
        Assert.Contains(atv.renderers[0].sharedMaterial, atv.materials[0].materials);
        RandomMotoHero hero = Car.GetComponentInChildren<RandomMotoHero>();
        Assert.Contains(hero.renderers[0].sharedMaterial, hero.materials);
    }

    [Fact]
    public void MissionPointsStartTheirMission()
    {
        StartRace(GameMode.Career, 1);
        Finish();
        Play.Frames(Play.FrameTime);
        GetMissionPoint[] points = Play.Find("MissionPoints").GetComponentsInChildren<GetMissionPoint>();
        // After the finish, every point should hold a track index in range, and only mission 0
        // should sit under DoneMissionPoints.
        Assert.All(points, p => Assert.InRange(p.missionId, 0, Scenes.TrackCount - 1));
        Assert.Equal(new[] { 0 }, Play.Find("DoneMissionPoints").GetComponentsInChildren<GetMissionPoint>().Select(p => p.missionId));

        // Both the trigger and, after two laps, OnMouseUp on the first child start the mission
        // given by missionId, show the countdown at 3, and hide the points until that race ends.
        points[0].missionId = 1;
        points[0].gameObject.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        Assert.Equal(Game.raceController.races[1].trackId, Game.missionManager.currentMission);
        Assert.Equal("3", Play.Text("GameMenu/StartTimerText"));
        Assert.False(Play.Shown("MissionPoints"));

        Play.DriveLap(Car);
        Play.DriveLap(Car);
        Assert.True(Play.Shown("MissionPoints"));
        points[0].missionId = 2;
        points[0].transform.GetChild(0).SendMessage("OnMouseUp");
        Assert.Equal(Game.raceController.races[2].trackId, Game.missionManager.currentMission);
        Assert.False(Play.Shown("MissionPoints"));
    }

    [Fact]
    public void SounderPlaysLoopsAndStopsTheClips()
    {
        Play.Open("Game");
        Sounder sounder = Sounder.Instance;
        Assert.Equal(new[] { "click", "crash", "engine" }, sounder.Library.Select(item => item.NameClip));
        sounder.Play("engine");
        sounder.PlayLoop("crash");
        Assert.True(sounder.IsPlaying("engine"));
        Assert.True(sounder.IsPlaying("crash"));
        sounder.Stop("engine");
        Assert.False(sounder.IsPlaying("engine"));
        sounder.StopAll();
        Assert.False(sounder.IsPlaying("crash"));
        sounder.PlayLoop("crash");
        sounder.Stop("crash");
        sounder.Play("click");
        // After a loop is played and stopped, click is expected to be the only source playing, and
        // it should not loop.
        Assert.False(sounder.GetComponentsInChildren<AudioSource>().Single(source => source.isPlaying).loop);
    }

    [Theory]
    [InlineData(125, "2:05")]
    [InlineData(59, "59")]
    public void TimerText(int seconds, string text)
    {
        StartRace(GameMode.Career, 1);
        Game.gameMenu.SingleRideTimer.StartTimer(seconds, false);
        Assert.Equal(text, Play.Text("GameMenu/SingleRideTimer/View/Text"));
    }

    [Fact]
    public void EditorHelpersSetTheTracksAndTheUpgradeRowsUp()
    {
        Play.Open("Game");
        MultiMission track = Game.missionManager.missions[0];
        Assert.Equal("BotStartPoints", track.BotStartPoints.name);
        Assert.Equal("Track", track.Track.name);
        // Checkpoint indices are expected to run from 0 to CheckpointCount - 1 in child order.
        Assert.Equal(Enumerable.Range(0, Scenes.CheckpointCount), track.Checkpoints.GetComponentsInChildren<Checkpoint>().Select(c => c.checkpointIndex));

        Play.Open("Menu");
        foreach (UpgradeParameter row in MenuController.Instance.shopMenu.Upgrades)
        {
            Text value = row.value, price = row.Price, increment = row.incremetValue;
            Button button = row.UpgradeButton;
            // The row's references are cleared and the private LinkObject is invoked. It should
            // find the same objects again and write +50 into the emptied increment text.
            row.value = row.Price = row.incremetValue = null;
            row.UpgradeButton = null;
            increment.text = "";
            typeof(UpgradeParameter).GetMethod("LinkObject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(row, null);
            Assert.Same(value, row.value);
            Assert.Same(price, row.Price);
            Assert.Same(button, row.UpgradeButton);
            Assert.Same(increment, row.incremetValue);
            Assert.Equal("+50", increment.text);
        }
    }

    [Fact]
    public void TextManagerShowsATextButNotAnEmptyOne()
    {
        Play.Open("Game");
        TextManager manager = Play.Find("TextManager").GetComponent<TextManager>();
        // An empty string is expected to leave the panel hidden.
        manager.ShowText("");
        Assert.False(Play.Shown("TextManager/TextPanel"));
        manager.ShowText("Go!");
        Assert.True(Play.Shown("TextManager/TextPanel"));
        Assert.Equal("Go!", Play.Text("TextManager/TextPanel/Message"));
    }
}
