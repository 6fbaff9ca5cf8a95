using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The field as the example scene joins it: CannonManager with its cannons, balls and effects, the
/// cannon-king rows and KingCannonField, BGControl, FieldClickHandler with MainCamControl.
/// </summary>
public class FieldTests : TestBase
{
    static UserData Ud => DataClass.Instance.userData;

    static int ActiveRoots(string name)
    {
        return Host.Roots.Count(g => g.name == name && g.activeSelf);
    }

    class ClickCount : MonoBehaviour
    {
        /// <summary>
        /// This is raised by each Clicked message to the object, so it shows whether a tap reached
        /// the scarecrow.
        /// </summary>
        public int count;
        void Clicked() { count++; }
    }

    [Fact]
    public void FieldCannonsFireAtTheScarecrowAndFollowTheRoster()
    {
        BuildScene();
        Assert.Equal(2, CannonManager.cannonList.Count);
        Host.Run(2f);
        Assert.True(ScarecrowManager.Instance.hitCount >= 2);
        Assert.True(ActiveRoots("fireFx(Clone)") + ActiveRoots("hitFx(Clone)") > 0);

        Ud.cannonList.Add(205);
        // After the list grows, raising OnCannonAdd is what makes the manager show a third cannon.
        Ud.OnCannonAdd.doAction(true);
        Assert.Equal(3, CannonManager.cannonList.Count);
        Ud.cannonList[0] = 2;
        Ud.OnCannonLevleUP.doAction();
        // Attack 10 x (grade + 1) x (level + 1): 30, 40 and 180.
        Assert.Equal(30.0, CannonManager.cannonList[0].GetATK());
        // 30 + 40 + 180 = 250 across the three cannons.
        Assert.Equal(250.0, CannonManager.Instance.GetTotalAttack(false));
        Assert.Equal(84.0, CannonManager.Instance.GetAverageAttack());

        // Turned off and on again, the manager keeps its guns: the next entry adds one, not a roster.
        CannonManager.Instance.enabled = false;
        CannonManager.Instance.enabled = true;
        Ud.cannonList.Add(0);
        Ud.OnCannonAdd.doAction(false);
        // This counts the active children of cannonAnchor: three guns plus the new one give 4.
        Assert.Equal(4, CannonManager.Instance.cannonAnchor.Cast<Transform>().Count(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void TenGunsFireTwoVolleysOfFiveAndEachGunOnce()
    {
        BuildScene();
        CannonManager.Instance.CannonFireStop();
        Ud.cannonList.Clear();
        Ud.cannonList.AddRange(Enumerable.Range(0, 10));
        CannonManager.Instance.DisplayCannon();
        double sum = 0;
        foreach (CannonInfo ci in CannonManager.cannonList)
        {
            // With no critical hits each ball deals exactly its ATK, so the damage total must
            // equal sum.
            ci.criticalChance = 0;
            sum += ci.GetATK();
        }
        // This lets any ball already in the air land before the baseline is read.
        Host.Run(1f);
        int hits = ScarecrowManager.Instance.hitCount;
        double damage = ScarecrowManager.Instance.totalDamage;

        // The interval is 0 while firing starts and 100 right after. That way one round of ten
        // shots falls within the next 1.7 s and no second round does.
        CannonManager.Instance.cannonFireInterval = 0;
        CannonManager.Instance.CannonFireStart();
        CannonManager.Instance.cannonFireInterval = 100;
        Host.Run(0.35f);
        Assert.Equal(5, ActiveRoots("ball(Clone)"));
        Host.Run(0.35f);
        // By 0.7 s the second five have been fired; each ball is either still flying or already
        // counted as a hit.
        Assert.Equal(10, ActiveRoots("ball(Clone)") + ScarecrowManager.Instance.hitCount - hits);
        Host.Run(1f);
        Assert.Equal(10, ScarecrowManager.Instance.hitCount - hits);
        Assert.Equal(sum, ScarecrowManager.Instance.totalDamage - damage);
    }

    [Fact]
    public void BallFliesInAnArcAndLandsOnItsTarget()
    {
        BuildScene();
        CannonManager.Instance.CannonFireStop();
        // A ball taken from the pool by hand, using the cannon prefab's ball, so no cannon fires
        // it.
        CannonBallControl ball = PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("cannon").GetComponent<CannonInfo>().cannonBallPrefab, null).GetComponent<CannonBallControl>();
        Host.Frame();
        ball.Fire(Vector3.zero, new Vector3(2f, 0f, 0f), 7, false);
        int hits = ScarecrowManager.Instance.hitCount;
        // At 0.3 s the ball is half way: x is 1 of 2, and it is at the arc's top, 1.5 above the
        // line.
        Host.Run(0.3f);
        // Halfway: the middle of the line, parabola (1.5) above it.
        Assert.Equal(1f, ball.transform.position.x, 1);
        Assert.Equal(1.5f, ball.transform.position.y, 1);
        // By 0.65 s it has landed on (2, 0), scored one hit and gone inactive.
        Host.Run(0.35f);
        Assert.Equal(2f, ball.transform.position.x, 3);
        Assert.Equal(0f, ball.transform.position.y, 3);
        Assert.Equal(hits + 1, ScarecrowManager.Instance.hitCount);
        Assert.False(ball.gameObject.activeSelf);
    }

    [Fact]
    public void CannonKingRowsAndKingCannonsFollowTheOwnedKeys()
    {
        BuildScene();
        GameObject row1 = Host.Find("Field/CannonKingMenu/row1");
        // Row 1, owned at level 3 of 10, offers upgrade. Row 2, not owned, offers Make with its
        // icon black.
        Assert.True(row1.transform.Find("buttonTab/upgrade").gameObject.activeSelf);
        Assert.Contains("LV 3(MAX 10)", row1.transform.Find("cNameText").GetComponent<Text>().text);
        Transform row2 = Host.Find("Field/CannonKingMenu/row2").transform;
        Assert.True(row2.Find("buttonTab/make").gameObject.activeSelf);
        Assert.Equal(Color.black, row2.Find("iconAnchor/icon").GetComponent<Image>().color);
        Assert.Equal("Make", row2.Find("nextText").GetComponent<Text>().text);

        GameObject[] kings = KingCannonField.Instance.kingCannon;
        Assert.True(kings[0].activeSelf);
        Assert.Equal("cannon-start", kings[0].GetComponent<Animator>().currentStateName);
        Assert.False(kings[2].activeSelf);

        // Index i is key "canonKing00" + (i + 1); a level of 0 is not owned.
        Ud.cannonKingList["canonKing003"] = 1;
        // A level of 0 counts as not owned, so king 0 hides and king 2 shows.
        Ud.cannonKingList["canonKing001"] = 0;
        KingCannonField.Instance.Refresh();
        Assert.False(kings[0].activeSelf);
        Assert.True(kings[2].activeSelf);
        Assert.True(CannonKingData.dict.ContainsKey("canonKing005"));
        KingCannonField.Instance.CannonAnimReset();
        // A king cannon that is shown starts in "cannon-start"; CannonAnimReset moves it to
        // "cannon-idle".
        Assert.Equal("cannon-idle", kings[2].GetComponent<Animator>().currentStateName);

        KingCannonField.Instance.StartCannonKingFx();
        Assert.Equal(1, ActiveRoots("ptc-atkBuff-big(Clone)"));
        KingCannonField.Instance.EndCannonKingFx();
        Assert.Equal(0, ActiveRoots("ptc-atkBuff-big(Clone)"));
    }

    [Fact]
    public void BackgroundFollowsConquestCountAndFever()
    {
        BuildScene();
        Ud.ConquestCount = 0;
        BGControl.Instance.StageChange(false);
        Assert.Equal("bg-base(Clone)", Background());

        BGControl.Instance.EnterFeverMode();
        Assert.True(BGControl.Instance.feverBG.activeSelf);
        // 0.15 s is enough for the tint to reach its fever colour, and the same time is enough for
        // white to return after exit.
        Host.Run(0.15f);
        SpriteRenderer sprite = BGControl.Instance.parentObj.GetComponentInChildren<SpriteRenderer>();
        Assert.Equal(new Color(0.15f, 0.31f, 0.62f, 1f), sprite.color);
        BGControl.Instance.ExitFeverMode();
        Host.Run(0.15f);
        Assert.Equal(Color.white, sprite.color);
        Assert.False(BGControl.Instance.feverBG.activeSelf);

        // BGControl's own examples, and the first image of a stage.
        string[] expected = { "bg-city-2", "bg-city-3", "bg-town-5", "bg-town-1", "bg-planet-4", "bg-planet-5" };
        int[] counts = { 1450, 1450, 1000, 199, 3999, 3999 };
        for (int i = 0; i < counts.Length; i++)
        {
            Ud.ConquestCount = counts[i];
            // Even i passes false and odd i passes true. So 1450 gives bg-city-2 with false and
            // bg-city-3 with true, and 3999 gives bg-planet-4 and bg-planet-5.
            BGControl.Instance.StageChange(i % 2 == 1);
            Assert.Equal(expected[i] + "(Clone)", Background());
        }
    }

    [Fact]
    public void TapClicksItsObjectAndDragOnEmptySpaceMovesTheCamera()
    {
        BuildScene();
        ClickCount clicks = Host.Find("Field/Scarecrow").AddComponent<ClickCount>();
        Transform cam = Camera.main.transform;
        // The scarecrow at (-1.5, 0.5) is at screen (168, 704); (360, 1200) is empty sky.
        Tap(new Vector3(168, 704, 0), new Vector3(168, 704, 0));
        Assert.Equal(1, clicks.count);
        // Sliding off the object cancels the tap, and does not drag.
        Tap(new Vector3(168, 704, 0), new Vector3(360, 1200, 0));
        Assert.Equal(1, clicks.count);
        Assert.Equal(0f, cam.position.x);

        // This 64-pixel drag to the left moves the camera 0.5 to the right, so 128 pixels make a
        // unit. With the camera at x 0, the scarecrow's x of -1.5 sits 192 pixels left of 360, at
        // 168.
        Tap(new Vector3(360, 1200, 0), new Vector3(296, 1200, 0));
        Assert.Equal(0.5f, cam.position.x, 3);

        // With the main camera off, CameraInOn is false and a tap on the scarecrow no longer
        // clicks it.
        Camera.main.enabled = false;
        Assert.False(MainCamControl.Instance.CameraInOn);
        Tap(new Vector3(168, 704, 0), new Vector3(168, 704, 0));
        Assert.Equal(1, clicks.count);
    }

    static void Tap(Vector3 down, Vector3 up)
    {
        // The tap is press, move while held, then release, one frame each, so it is judged on
        // where it went down and where it came up.
        Host.SetMouse(down, true);
        Host.Frame();
        Host.SetMouse(up, true);
        Host.Frame();
        Host.SetMouse(up, false);
        Host.Frame();
    }
}
