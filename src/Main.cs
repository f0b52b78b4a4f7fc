/*
 * When a reactor's startup completes in a tier E expedition, this plugin plays a door alarm, then
 * after five seconds plays explosion, alarm and scream sounds, and five seconds after that solves
 * the main layer's win condition. A prefix on the reactor's state change starts the countdown, and
 * a postfix on its Update advances it. The two share the static timers and reactor reference.
 */
using AK;
using BepInEx;
using HarmonyLib;

using LevelGeneration;
using UnityEngine;

namespace Eltavan.ReactorAlarm
{
    [BepInPlugin("com.Eltavan.ReactorAlarm", "Eltavan.ReactorAlarm", "1.0.0")]
    public class BasePlugin : BepInEx.IL2CPP.BasePlugin
    {
        public override void Load()
        {
            Patch_ReactorObjective.Inject("com.Eltavan.ReactorAlarm");
        }
    }

    internal class Patch_ReactorObjective
    {
        /// <summary>
        /// Zero means no countdown is pending. Otherwise it holds the Time.time at which the sounds
        /// fire.
        /// </summary>
        public static float BombTimer { get; private set; }
        /// <summary>
        /// Zero means the sounds have not played yet. Otherwise it holds the Time.time at which the
        /// win is solved.
        /// </summary>
        public static float EndTimer { get; private set; }
        public static LG_WardenObjective_Reactor Reactor { get; private set; }

        public static void Inject(string id)
        {
            var harmony = new Harmony(id);
            var originalClassType = typeof(LG_WardenObjective_Reactor);
            var patchClassType = typeof(Patch_ReactorObjective);
            // Harmony binds the patch parameters by name (__instance, oldState, newState). A void
            // prefix never stops the original method from running.
            harmony.Patch(originalClassType.GetMethod("OnStateChange"), prefix: new HarmonyMethod(patchClassType.GetMethod("OnStateChange")));
            harmony.Patch(originalClassType.GetMethod("Update"), postfix: new HarmonyMethod(patchClassType.GetMethod("Update")));
        }

        public static void Update(LG_WardenObjective_Reactor __instance)
        {
            if (RundownManager.GetActiveExpeditionData().tier != eRundownTier.TierE) 
            {
                return;
            }

            // Update runs for every reactor, so only the one that started the countdown advances
            // it.
            if(BombTimer == 0f || Reactor != __instance)
            {
                return;
            }

            if(BombTimer > Time.time)
            {
                return;
            }

            // Example: startup completes at t=100, so BombTimer is 105. The first Update at or
            // after 105 plays the sounds and sets EndTimer near 110. The win is solved at 110.
            if (EndTimer == 0f)
            {
                __instance.m_sound.Post(EVENTS.STICKYMINEEXPLODE);
                __instance.m_sound.Post(EVENTS.REACTOR_ALARM_WARNING_3);
                __instance.m_sound.Post(EVENTS.SCOUT_DEATH_SCREAM);
                EndTimer = Time.time + 5f;
                return;
            }
            if (EndTimer <= Time.time)
            {
                WardenObjectiveManager.OnWinConditionSolved(LG_LayerType.MainLayer);
                // Clearing both timers makes later Updates return early, so the win is solved once
                // per countdown.
                BombTimer = 0f;
                EndTimer = 0f;
            }
        }

        public static void OnStateChange(ref pReactorState oldState, ref pReactorState newState, LG_WardenObjective_Reactor __instance)
        {
            if (newState.status != eReactorStatus.Startup_complete)
            {
                return;
            }
            // A repeated Startup_complete notification would otherwise restart the countdown.
            if (oldState.status == newState.status)
            {
                return;
            }
            if (RundownManager.GetActiveExpeditionData().tier != eRundownTier.TierE)
            {
                return;
            }
            __instance.m_sound.Post(EVENTS.DOOR_ALARM);
            BombTimer = Time.time + 5f;
            EndTimer = 0f;
            // A later reactor reaching startup replaces this one and restarts the countdown for
            // it.
            Reactor = __instance;
        }
    }
}
