/*
 * Two clip kinds, SOUND and MUSIC, the default being SOUND.
 */
using UnityEngine;

public enum SoundClipType {
	SOUND, MUSIC
}
