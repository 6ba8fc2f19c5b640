/*
 * Two states for a wave: running, or waiting for the next wave's time.
 */
using System;

[Serializable]
public enum WaveState
{
	runningWave,
	waitingNewWaveTime
}
