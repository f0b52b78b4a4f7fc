// Plays the host.
using LevelGeneration;
using UnityEngine;

// Sets the tier from the first argument, starts the reactor at time 100, ticks Update each second
// through 112, and prints the logged events.
RundownManager.Active.tier = System.Enum.Parse<eRundownTier>(args[0]);
new Eltavan.ReactorAlarm.BasePlugin().Load();
var reactor = new LG_WardenObjective_Reactor();
Time.time = 100f;
reactor.OnStateChange(new pReactorState(), new pReactorState { status = eReactorStatus.Startup_complete });
for (; Time.time <= 112f; Time.time++)
{
    reactor.Update();
}
Host.Told.ForEach(System.Console.WriteLine);
