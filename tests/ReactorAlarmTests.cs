/*
 * Checks the plug-in's timeline through the stubs: each test sets the clock, reports a reactor
 * state change, steps Update once per second and compares Host.Told with the expected events.
 */
using System.Linq;
using Eltavan.ReactorAlarm;
using LevelGeneration;
using UnityEngine;
using Xunit;

// One class: the tests share the plug-in's static timers.
public class ReactorAlarmTests
{
    static ReactorAlarmTests() => new BasePlugin().Load();

    LG_WardenObjective_Reactor reactor = new();

    /// <summary>
    /// xUnit builds an instance per test, so this clears the log and restores TierE.
    /// </summary>
    public ReactorAlarmTests()
    {
        Host.Told.Clear();
        RundownManager.Active.tier = eRundownTier.TierE;
    }

    void Change(eReactorStatus oldStatus, eReactorStatus newStatus, float at)
    {
        Time.time = at;
        reactor.OnStateChange(new pReactorState { status = oldStatus }, new pReactorState { status = newStatus });
    }

    void StepTo(float until)
    {
        // Inclusive: after Change at 100, StepTo(120f) updates at 100 through 120 and leaves
        // Time.time at 121.
        for (; Time.time <= until; Time.time++)
        {
            reactor.Update();
        }
    }

    /// <summary>
    /// For 100 this gives the door alarm at 100, the three explosion sounds at 105 and the win at
    /// 110.
    /// </summary>
    static string[] Sequence(float start) =>
        new[] { $"{start}: DOOR_ALARM", $"{start + 5}: STICKYMINEEXPLODE", $"{start + 5}: REACTOR_ALARM_WARNING_3", $"{start + 5}: SCOUT_DEATH_SCREAM", $"{start + 10}: MainLayer won" };

    [Fact]
    public void StartupCompleteAlarmsExplodesAndWins()
    {
        Change(eReactorStatus.Inactive_Idle, eReactorStatus.Startup_complete, 100f);
        StepTo(120f);
        Assert.Equal(Sequence(100f), Host.Told);
    }

    [Fact]
    public void OtherTierOrStatusArmsNothing()
    {
        // A wrong tier, or a change away from Startup_complete, must log nothing.
        RundownManager.Active.tier = eRundownTier.TierA;
        Change(eReactorStatus.Inactive_Idle, eReactorStatus.Startup_complete, 100f);
        RundownManager.Active.tier = eRundownTier.TierE;
        Change(eReactorStatus.Startup_complete, eReactorStatus.Inactive_Idle, 101f);
        StepTo(120f);
        Assert.Empty(Host.Told);
    }

    [Fact]
    public void RepeatDoesNotPushBackAndAWinRearms()
    {
        Change(eReactorStatus.Inactive_Idle, eReactorStatus.Startup_complete, 90f);
        StepTo(97f);
        reactor = new();
        Host.Told.Clear();
        StepTo(100f);
        Change(eReactorStatus.Inactive_Idle, eReactorStatus.Startup_complete, 100f);
        // Repeating Startup_complete at 103 must keep the 100, 105 and 110 timings.
        Change(eReactorStatus.Startup_complete, eReactorStatus.Startup_complete, 103f);
        StepTo(120f);
        // After the win, a new startup at 200 must arm again.
        Change(eReactorStatus.Inactive_Idle, eReactorStatus.Startup_complete, 200f);
        StepTo(220f);
        Assert.Equal(Sequence(100f).Concat(Sequence(200f)), Host.Told);
    }
}
