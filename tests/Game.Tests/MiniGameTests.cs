/*
 * Plays the challenge panel's mini games through the booted game, with no calls into their logic.
 * Each test goes from the main menu into the MiniGame scene. It then drives the game by sending
 * messages to the panels, clicking through the engine's input and stepping the loop. The first
 * game's helpers find live enemies on the Enemy layer, keep those a touch can reach by casting a
 * ray from the camera, and count a knockout when the enemy moves to the Object layer. The second
 * game's helpers watch which box the hero hides in and answer with that box or another. Results
 * are checked on the panels' labels and widgets and in the saved data that LocalDataService
 * returns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The challenge panel's two mini games, reached as the player does: the first's 60-second round
/// of enemies knocked out for score, rewards and punishments, turned into material cards; the
/// second's boxes, whose correct answers fill the bar and pay the hero's cards at 2, 4 and 8.
/// </summary>
public class MiniGameTests : GameRun
{
    /// <summary>From the main menu through the challenge panel and the Loading scene into "MiniGame".</summary>
    private void EnterMiniGame(string type)
    {
        BootToMainMenu();
        MainMenuUIManager.instance.OpenChallengePanel();
        EngineLoop.Run(0.5f);
        GameObject.Find("ChallengePanel").GetComponent<ChallengeUIManager>().Challenge(type);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "MiniGame", 10f));
        EngineLoop.Run(0.1f);
        // Entering takes sp: this reads 27 after one entry, and the second test in
        // MiniGame2CashesOut ends at 24 after two, so each entry costs three.
        Assert.Equal(27, LocalDataService.GetPlayerInfo().sp);
    }

    private static int MaterialCards()
    {
        // Sums the counts of materials 1 to 4, so a reward card of any of those kinds raises the
        // total by one.
        return Enumerable.Range(1, 4).Sum(i => LocalDataService.GetDyMaterialByStId(i).num);
    }

    private static MiniGame1EnemyCtrl[] Enemies()
    {
        // A knocked-out enemy moves to the Object layer (see Click), so only enemies still in play
        // are returned; those without a MiniGame1EnemyCtrl are dropped.
        return EngineLoop.AllObjects().Where(g => g.activeInHierarchy && g.layer == LayerMask.NameToLayer("Enemy"))
            .Select(g => g.GetComponent<MiniGame1EnemyCtrl>()).Where(e => e != null).ToArray();
    }

    /// <summary>Whether the touch through the enemy's middle meets it first.</summary>
    private static bool InFront(MiniGame1EnemyCtrl enemy)
    {
        Collider box = enemy.GetComponent<Collider>();
        RaycastHit hit;
        // The ray runs from the camera through the screen point of the collider's centre and is
        // masked to the Enemy layer within 100 units. The check passes only when the nearest hit
        // is this same box, so an enemy covered by another is skipped.
        Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(box.bounds.center));
        return Physics.Raycast(ray, out hit, 100f, LayerMask.GetMask("Enemy")) && hit.collider == box;
    }

    /// <summary>The enemy of this kind nearest the middle that a touch can reach, once there is one.</summary>
    private static T Target<T>(System.Func<T, bool> which = null) where T : MiniGame1EnemyCtrl
    {
        T found = null;
        // RunUntil re-evaluates this each step, and the assignment inside the lambda keeps the
        // last candidate. The one with the smallest absolute x, the nearest the middle, wins. If
        // none appears within 10 seconds, found stays null and the next assert fails.
        EngineLoop.RunUntil(() => (found = Enemies().OfType<T>().Where(e => InFront(e) && (which == null || which(e))).OrderBy(e => Mathf.Abs(e.transform.position.x)).FirstOrDefault()) != null, 10f);
        Assert.NotNull(found);
        return found;
    }

    /// <summary>A touch on the enemy, as the host's click gives it; says whether it was knocked out.</summary>
    private static bool Click(MiniGame1EnemyCtrl enemy)
    {
        // One step lets the game handle the touch before the layer is read.
        Input.Click(Camera.main.WorldToScreenPoint(enemy.GetComponent<Collider>().bounds.center));
        EngineLoop.Step();
        return enemy.gameObject.layer == LayerMask.NameToLayer("Object");
    }

    [Fact]
    public void MiniGame1RoundTurnsEveryFiftyPointsIntoAMaterialCard()
    {
        EnterMiniGame("1");
        MiniGame1UIManager panel = MiniGame1UIManager.Instance;
        Assert.True(Shown(panel, "guide"));
        Assert.NotNull(MiniGame1Manager.Instance.player);

        // After the three-second countdown, the clock must read between 59.5 and 60, so the
        // 60-second round has just started.
        GameObject.Find("MiniGame1Panel").SendMessage("StartChallenge");
        Assert.True(Shown(panel, "ready"));
        EngineLoop.Run(3.1f);
        Assert.InRange(panel.challengeTime, 59.5f, 60f);
        Assert.False(Shown(panel, "start"));

        // The player knocks out what flies and walks until time is up.
        while (MiniGame1Manager.Instance.isPlaying)
        {
            // Clicks at most one reachable enemy every 0.3 seconds until the round ends.
            MiniGame1EnemyCtrl enemy = Enemies().FirstOrDefault(InFront);
            if (enemy != null) Click(enemy);
            EngineLoop.Run(0.3f);
        }
        Assert.Empty(Enemies());
        Assert.True(Shown(panel, "timeup"));
        EngineLoop.Run(2.6f);
        int score = MiniGame1Manager.Instance.score;
        Assert.True(score >= 100, "score " + score);
        Assert.Equal(score.ToString(), Text(panel, "score"));
        Assert.True(Shown(panel, "result"));

        panel.GainReward();
        // A call straight after the result opens no popup; the popup appears only after the wait
        // below.
        Assert.Null(GameObject.Find("GainRewardPopup"));
        // The wait grows with the score: a score of 250 waits 3 seconds, long enough for the
        // result score to count down to "0".
        EngineLoop.Run(score / 100f + 0.5f);
        // Integer division drops the remainder: a score of 260 with one extra card gives 5 + 1 = 6
        // cards.
        int cards = score / 50 + panel.extraEquipmentCardCount;
        Assert.Equal("0", Text(panel, "resultscore"));
        Assert.Equal("x" + cards, Text(panel, "count"));

        int before = MaterialCards();
        GameObject.Find("MiniGame1Panel").SendMessage("GainReward");
        Assert.NotNull(GameObject.Find("GainRewardPopup"));
        Assert.Equal(before + cards, MaterialCards());
        Assert.True(Shown(panel, "btn_back"));

        GameObject.Find("MiniGame1Panel").SendMessage("BackToMenu");
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("ChallengePanel") != null, 10f));
        Assert.Equal("UI", SceneManager.GetActiveScene().name);
        Assert.False(MainMenuUIManager.goToChallenge);
        // Leaving the round returns every enemy to the pool inactive.
        Assert.All(UIManager.enemySpawnPool.transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MiniGame1ScoresWhenTheTagArrivesFreezesOrCutsTheClockAndSlowsThePlayer()
    {
        EnterMiniGame("1");
        MiniGame1UIManager panel = MiniGame1UIManager.Instance;
        MiniGame1Manager game = MiniGame1Manager.Instance;
        GameObject.Find("MiniGame1Panel").SendMessage("StartChallenge");
        EngineLoop.Run(3.1f);

        // A plain enemy scores its points once its tag has flown to the score.
        MiniGame1EnemyAirAI air = Target<MiniGame1EnemyAirAI>(e => !e.isReward);
        MiniGameEnemyTag tag = air.tip;
        Assert.Equal("+20", tag.label.text);
        // Clicking counts the air enemy at once, but the score stays 0 until the tag reaches it.
        int owed = game.airEnemyCount;
        Vector3 at = tag.transform.localPosition;
        Assert.True(Click(air));
        Assert.Equal(owed + 1, game.airEnemyCount);
        Assert.Equal(0, game.score);
        // The tag flies from where it was shown, not from the screen's centre.
        EngineLoop.Step();
        // One step after the click, the tag is still within 50 units of where it was shown.
        Assert.InRange(Vector3.Distance(at, tag.transform.localPosition), 0f, 50f);
        EngineLoop.Run(0.6f);
        Assert.Equal(20, game.score);
        Assert.Equal("20", Text(panel, "score"));
        // Once it has arrived, the tag is back in the UI pool.
        Assert.False(UIManager.uiPool.IsSpawned(tag.transform));

        // Punishment 0 takes three seconds off the clock.
        MiniGame1EnemyGroundAI ground = Target<MiniGame1EnemyGroundAI>();
        // The flags are set by hand so that the effect does not depend on what the enemy rolled
        // when it spawned.
        ground.isReward = false;
        ground.isPunish = true;
        ground.punishIndex = 0;
        float time = panel.challengeTime;
        Assert.True(Click(ground));
        // The clock loses the three seconds plus at most one step's normal tick, hence the upper
        // bound of 3.03.
        Assert.InRange(time - panel.challengeTime, 3f, 3.03f);

        // Reward 0 holds the clock for three seconds.
        EngineLoop.Run(0.3f);
        ground = Target<MiniGame1EnemyGroundAI>();
        ground.isPunish = false;
        ground.isReward = true;
        ground.rewardIndex = 0;
        Assert.True(Click(ground));
        // The time is read after the click, so the freeze starts from this value: it is unchanged
        // after 2.5 seconds and lower after 3.5.
        time = panel.challengeTime;
        Assert.Contains(UIManager.uiPool.transform.Cast<Transform>(), t => t.name.StartsWith("Effect_Freeze") && t.gameObject.activeSelf);
        EngineLoop.Run(2.5f);
        Assert.Equal(time, panel.challengeTime);
        EngineLoop.Run(1f);
        Assert.True(panel.challengeTime < time);

        // Punishment 1 slows the player: the next shot waits a second rather than a quarter.
        ground = Target<MiniGame1EnemyGroundAI>();
        ground.isReward = false;
        ground.isPunish = true;
        ground.punishIndex = 1;
        Assert.True(Click(ground));
        // The slow lasts about five seconds from the click.
        Assert.True(game.player.slowDownTime > 4.9f);
        Assert.Contains(UIManager.playerSpawnPool.transform.Cast<Transform>(), t => t.name.StartsWith("Effect_Slow") && t.gameObject.activeSelf);
        EngineLoop.Run(0.5f);
        // Half a second after a shot, a slowed click does not knock out; a second after, it does.
        Assert.False(Click(Target<MiniGame1EnemyCtrl>()));
        EngineLoop.Run(0.5f);
        Assert.True(Click(Target<MiniGame1EnemyCtrl>()));
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>Waits for the hero to peek out, and gives the box it hides in once it is gone.</summary>
    private static int WatchHero()
    {
        // The hero shows as an object named Pig plus the role id, and it is gone once it hides.
        string hero = "Pig" + MiniGame2Manager.Instance.roleId;
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find(hero) != null, 3f));
        float x = GameObject.Find(hero).transform.position.x;
        // Box numbers are 1-based: the index of the box whose x lies within 0.1 of the hero's,
        // plus one. If no box matches, FindIndex gives -1 and the result is 0.
        int box = 1 + System.Array.FindIndex(MiniGame2Manager.Instance.boxes, b => Mathf.Abs(b.position.x - x) < 0.1f);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find(hero) == null, 3f));
        return box;
    }

    private static void Answer(int box)
    {
        // The answer goes to the MiniGame2 object as a string.
        GameObject.Find("MiniGame2").SendMessage("Answer", box.ToString());
        EngineLoop.Step();
    }

    [Fact]
    public void MiniGame2EightCorrectAnswersFillTheBarAndPayTwentyFourOfTheHerosCards()
    {
        EnterMiniGame("2");
        MiniGame2UIManager panel = MiniGame2UIManager.Instance;
        int roleId = MiniGame2Manager.Instance.roleId;
        Assert.Equal(UIManager.playerInfo.characterid, roleId);
        // The third icon is named after the role: role 3 shows "card7".
        Assert.Equal("card" + (roleId + 4), ((UISprite)panel["icon3"].target).spriteName);
        int cardsBefore = LocalDataService.GetDyRoleByStId(roleId).card;

        GameObject.Find("MiniGame2Panel").SendMessage("StartChallenge");
        Assert.False(Shown(panel, "mask"));
        for (int i = 1; i <= 8; i++)
        {
            int box = WatchHero();
            Answer(box);
            Assert.Equal(i, MiniGame2Manager.Instance.correctCount);
            EngineLoop.Run(0.5f);
            // Each correct answer widens the bar by 115, so eight reach 920.
            Assert.Equal(115 * i, panel.progress.width);
            // Milestone points light at 2, 4 and 8 correct.
            Assert.Equal(i >= 2, ((UIWidget)panel["point1"].target).color == Color.white);
            Assert.Equal(i >= 4, ((UIWidget)panel["point2"].target).color == Color.white);
            Assert.Equal(i >= 8, ((UIWidget)panel["point3"].target).color == Color.white);
        }
        Assert.True(Shown(panel, "success"));
        EngineLoop.Run(2.5f);
        Assert.Equal("x24", Text(panel, "count"));
        Assert.True(Shown(panel, "card8"));

        GameObject.Find("MiniGame2Panel").SendMessage("GainReward");
        Assert.Equal(cardsBefore + 24, LocalDataService.GetDyRoleByStId(roleId).card);
        GameObject.Find("MiniGame2Panel").SendMessage("BackToMenu");
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("ChallengePanel") != null, 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MiniGame2CashesOutFromTwoCorrectAndAWrongAnswerLosesEverything()
    {
        EnterMiniGame("2");
        MiniGame2UIManager panel = MiniGame2UIManager.Instance;
        int roleId = MiniGame2Manager.Instance.roleId;
        int cardsBefore = LocalDataService.GetDyRoleByStId(roleId).card;
        GameObject.Find("MiniGame2Panel").SendMessage("StartChallenge");

        // An answer while the hero still shows is not taken; nor is a cash-out below two.
        EngineLoop.RunUntil(() => GameObject.Find("Pig" + roleId) != null, 3f);
        // This answer comes while the hero still shows, so it is not counted; the correct count
        // below reaches only two.
        Answer(1);
        Answer(WatchHero());
        // A cash-out with one correct answer shows no success.
        panel.GainRewardInAdvance();
        EngineLoop.Run(0.5f);
        Assert.False(Shown(panel, "success"));
        Answer(WatchHero());
        EngineLoop.Run(0.5f);
        Assert.Equal(2, MiniGame2Manager.Instance.correctCount);

        // Cashing out at two pays the first tier.
        GameObject.Find("MiniGame2Panel").SendMessage("GainRewardInAdvance");
        EngineLoop.Run(1f);
        Assert.Equal("x2", Text(panel, "count"));
        GameObject.Find("MiniGame2Panel").SendMessage("GainReward");
        Assert.Equal(cardsBefore + 2, LocalDataService.GetDyRoleByStId(roleId).card);

        // A second round: the wrong box ends it lost, with nothing to gain.
        GameObject.Find("MiniGame2Panel").SendMessage("BackToMenu");
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("ChallengePanel") != null, 10f));
        GameObject.Find("ChallengePanel").GetComponent<ChallengeUIManager>().Challenge("2");
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("MiniGame2Panel") != null, 10f));
        EngineLoop.Step();
        panel = MiniGame2UIManager.Instance;
        GameObject.Find("MiniGame2Panel").SendMessage("StartChallenge");
        // For boxes 1, 2 and 3, this answers 2, 3 and 1, never the box the hero is in.
        Answer(WatchHero() % 3 + 1);
        Assert.True(Shown(panel, "failed"));
        Assert.Equal(0, MiniGame2Manager.Instance.correctCount);
        panel.GainReward();
        Assert.Null(GameObject.Find("GainRewardPopup"));
        Assert.Equal(cardsBefore + 2, LocalDataService.GetDyRoleByStId(roleId).card);
        // The two entries in this test have taken six sp in all.
        Assert.Equal(24, LocalDataService.GetPlayerInfo().sp);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TestPopupShowsTheHeroOfItsIndexAndConfirmRestartsTime()
    {
        BootToMainMenu();
        // Time is stopped first, so the assert after Confirm shows that Confirm sets the time
        // scale back to 1.
        Time.timeScale = 0;
        TestPopup.ShowTestPopup(2);
        TestPopup popup = GameObject.Find("TestPopup").GetComponent<TestPopup>();
        Assert.Equal("popuptitle13", ((UISprite)popup["title"].target).spriteName);
        Assert.Equal("card27", ((UISprite)popup["icon"].target).spriteName);
        Assert.Equal("pig7", ((UISprite)popup["name"].target).spriteName);
        popup.Confirm();
        EngineLoop.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("TestPopup"));
    }
}
