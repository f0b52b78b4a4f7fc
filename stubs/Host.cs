// Plain stand-ins for the host: the mod loader, the game, Unity's clock and the sound bank.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

/// <summary>
/// Collects each reported event in call order as "time: message", stamped with the settable clock.
/// </summary>
public static class Host
{
    public static List<string> Told = new();
    public static void Tell(string what) => Told.Add($"{UnityEngine.Time.time}: {what}");
}

namespace BepInEx
{
    public class BepInPlugin : System.Attribute
    {
        public BepInPlugin(string guid, string name, string version) { }
    }
}

namespace BepInEx.IL2CPP
{
    public abstract class BasePlugin
    {
        public abstract void Load();
    }
}

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A settable field here, whereas Unity's Time.time is a read-only property that the engine
        /// advances each frame.
        /// </summary>
        public static float time;
    }
}

namespace AK
{
    public static class EVENTS
    {
        public const uint DOOR_ALARM = 1, STICKYMINEEXPLODE = 2, REACTOR_ALARM_WARNING_3 = 3, SCOUT_DEATH_SCREAM = 4;
    }
}

namespace LevelGeneration
{
    public enum eRundownTier { TierA, TierB, TierC, TierD, TierE }
    public enum eReactorStatus { Inactive_Idle, Startup_complete }
    public enum LG_LayerType { MainLayer }

    public struct pReactorState
    {
        public eReactorStatus status;
    }

    public class ExpeditionData
    {
        public eRundownTier tier;
    }

    public static class RundownManager
    {
        public static ExpeditionData Active = new();
        public static ExpeditionData GetActiveExpeditionData() => Active;
    }

    public static class WardenObjectiveManager
    {
        public static void OnWinConditionSolved(LG_LayerType layer) => Host.Tell($"{layer} won");
    }

    public class SoundPlayer
    {
        public void Post(uint id) => Host.Tell(typeof(AK.EVENTS).GetFields().First(f => (uint)f.GetValue(null) == id).Name);
    }

    public class LG_WardenObjective_Reactor
    {
        public SoundPlayer m_sound = new();
        [MethodImpl(MethodImplOptions.NoInlining)] public void OnStateChange(pReactorState oldState, pReactorState newState) { }
        [MethodImpl(MethodImplOptions.NoInlining)] public void Update() { }
    }
}
