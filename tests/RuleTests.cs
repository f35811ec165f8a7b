/*
 * Checks the challenge rules and the vehicle damage steps directly. Challenges are seeded with
 * SaveChallenge and read back through Progress, so each test saves first and launches after.
 * Vehicles placed with Spawn are held still, so they damage each other or are hit by their own
 * missile.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the challenge and vehicle jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void ProgressCountsOnlyTheChallengesOwnTypeAndThePopupShowsOnce()
    {
        SaveChallenge(7, 2, 0);
        Launch();
        var challenges = scene.challenges;
        // Challenge type 7 is saved, so progress reported for type 2 is ignored, while progress
        // for type 7 adds its amount.
        challenges.saveProgress(2, 1);
        Assert.Equal(0, Progress());
        challenges.saveProgress(7, 2);
        Assert.Equal(2, Progress());
        // The popup appears when progress first reaches the target of 2; once hidden, it does not
        // come back at 3.
        Assert.True(challenges.notificationPopup.activeSelf);
        challenges.notificationPopup.SetActive(false);
        challenges.saveProgress(7, 1);
        Assert.Equal(3, Progress());
        Assert.False(challenges.notificationPopup.activeSelf);
    }

    [Fact]
    public void ALoadResetsUnfinishedOneRunProgressKeepsLifetimeProgressAndOffersTheSkipAfterFiveTries()
    {
        // Type 5 progress is reset on every load because 4 falls short of 10, and the skip button
        // appears only on the fifth load.
        SaveChallenge(5, 10, 4);
        for (int load = 1; load <= 5; load++)
        {
            Launch();
            Scene.Wait(1.3f);
            Assert.Equal(load == 5, scene.challenges.skip.activeSelf);
        }
        Assert.Equal(0, Progress());
        // Type 0 keeps its progress over a load, so 4 of 10 fills the bar to 0.4.
        SaveChallenge(0, 10, 4);
        Launch();
        Scene.Wait(1.3f);
        Assert.Equal(4, Progress());
        Assert.Equal(0.4f, scene.challenges.bar.fillAmount, 3);
    }

    [Fact]
    public void AChallengeFinishedBeforeALoadPaysTenCoinsAtTheLoadAndTheNextIsCounted()
    {
        // A saved progress equal to the target pays 10 coins at the load and moves on to challenge
        // 2.
        SaveChallenge(3, 100, 100);
        Launch();
        Scene.Wait(1.3f);
        Assert.True(scene.challenges.fx.activeSelf);
        Assert.Equal("10", scene.manager.coinText.text);
        Assert.Equal(2, ES2.Load<int>("challengeCount"));
        Assert.Equal("Challenge 2", scene.challenges.numberText.text);
    }

    [Fact]
    public void ASwatCarShowsItsDamageAtSixAndThreeAndAnotherSwatCarReplacesIt()
    {
        // The swat car shows its first mark at 6 health and its second at 3. Its destruction
        // scores 40, and another swat car, not a cop, replaces it.
        enemy swat = Spawn<enemy>(1, new Vector3(0, 0, 30)), other = Spawn<enemy>(1, new Vector3(0, 0, 30));
        var marks = swat.transform.GetChild(2);
        Until(() => swat.health == 6);
        Assert.True(marks.GetChild(0).gameObject.activeSelf && !marks.GetChild(1).gameObject.activeSelf);
        Until(() => swat.health == 3);
        Assert.True(!marks.GetChild(0).gameObject.activeSelf && marks.GetChild(1).gameObject.activeSelf);
        Until(() => !swat.gameObject.activeSelf);
        Assert.Equal(40, scene.manager.score);
        Scene.Wait(0.5f);
        Assert.Equal(2, Alive("swat"));
        Assert.Equal(0, Alive("cop"));
    }

    [Fact]
    public void TheTankShowsItsDamageAtEightAndFourAndExplodesAtZeroIntoANewTank()
    {
        // The tank shows its marks at 8 and 4 health and scores 50 when it explodes. It then comes
        // back from the pool at 12 health, with its second mark cleared.
        var tank = Spawn<tank>(3, new Vector3(10, 0, 30));
        // Its own missile, held still on it, hits it once a second.
        PoolBoss.PoolItemInfoByName("missile").SpawnedClones[0].GetComponent<missile>().speed = 0;
        var marks = tank.transform.GetChild(1);
        Until(() => tank.health == 8);
        Assert.True(marks.GetChild(0).gameObject.activeSelf && !marks.GetChild(1).gameObject.activeSelf);
        Until(() => tank.health == 4);
        Assert.True(!marks.GetChild(0).gameObject.activeSelf && marks.GetChild(1).gameObject.activeSelf);
        Until(() => !tank.gameObject.activeSelf);
        Assert.Equal(50, scene.manager.score);
        Scene.Wait(0.5f);
        Assert.True(tank.gameObject.activeSelf);
        Assert.Equal(12, tank.health);
        Assert.False(marks.GetChild(1).gameObject.activeSelf);
    }
}
