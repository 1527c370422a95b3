/*
 * Extension method that plays an AudioSource's clip at a world position. It copies the clip and
 * playback settings onto a new AudioSource on a temporary GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class AudioSourceExtension {

	public static AudioSource PlayClipAtPoint(this AudioSource audioSource, Vector3 pos)
    {
        GameObject obj = new GameObject("TempAudio");
        obj.transform.position = pos;

        AudioSource auxSrc = obj.AddComponent<AudioSource>();
		// Only the settings below are copied, so any other setting on the new source keeps Unity's
		// default.
		auxSrc.clip = audioSource.clip;

        auxSrc.outputAudioMixerGroup = audioSource.outputAudioMixerGroup;
        auxSrc.mute = audioSource.mute;
        auxSrc.bypassEffects = audioSource.bypassEffects;
        auxSrc.bypassListenerEffects = audioSource.bypassListenerEffects;
        auxSrc.bypassReverbZones = audioSource.bypassReverbZones;
        auxSrc.playOnAwake = audioSource.playOnAwake;
        auxSrc.loop = audioSource.loop;
        auxSrc.priority = audioSource.priority;
        auxSrc.volume = audioSource.volume;
        auxSrc.pitch = audioSource.pitch;
        auxSrc.panStereo = audioSource.panStereo;
        auxSrc.spatialBlend = audioSource.spatialBlend;
        auxSrc.reverbZoneMix = audioSource.reverbZoneMix;
        auxSrc.dopplerLevel = audioSource.dopplerLevel;
        auxSrc.rolloffMode = audioSource.rolloffMode;
        auxSrc.minDistance = audioSource.minDistance;
        auxSrc.spread = audioSource.spread;
        auxSrc.maxDistance = audioSource.maxDistance;

        auxSrc.Play(); // start the sound
		// audioSource.clip must be set, because clip.length is read here. After that many seconds
		// the object is destroyed, and the returned source is no longer usable.
		GameObject.Destroy(obj, auxSrc.clip.length); // destroy object after clip duration

        return auxSrc; // return the AudioSource reference
    }
}
