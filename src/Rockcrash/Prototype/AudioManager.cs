/*
 * Global audio service. The static constructor runs on first use: it loads the mixer, finds its
 * SFX and BGM groups, and creates a persistent GameObject with one looping music source and one
 * one-shot effects source. Both sources are routed through the mixer, so the volume setters scale
 * them.
 */
namespace PelroNia.Rockcrash.Prototype
{
    using System;
    using UnityEngine;
    using UnityEngine.Audio;

    public static class AudioManager
    {
        private static readonly AudioMixer audioMixer;
        private static readonly AudioMixerGroup sfxMixerGroup;
        private static readonly AudioMixerGroup bgmMixerGroup;
        private static readonly GameObject globalAudioSource;
        private static readonly AudioSource bgmAudioSource;
        private static readonly AudioSource sfxAudioSource;

        static AudioManager()
        {
            audioMixer = Common.ResourceFactory.Load<AudioMixer>("Audio/AudioMixer");
            // Takes the first matching group, so the mixer must contain SFX and BGM groups or the
            // indexing throws.
            sfxMixerGroup = audioMixer.FindMatchingGroups("SFX")[0];
            bgmMixerGroup = audioMixer.FindMatchingGroups("BGM")[0];

            globalAudioSource = new GameObject("AudioManager");
            GameObject.DontDestroyOnLoad(globalAudioSource);
            // The groups must be assigned first, because the attach methods read them to route the
            // new sources.
            bgmAudioSource = AttachBGMSource(globalAudioSource);
            sfxAudioSource = AttachSFXSource(globalAudioSource);
        }

        /// <summary>
        /// Lets other objects get sources on the SFX group, so SetSFXVolumeScale also controls
        /// them.
        /// </summary>
        public static AudioSource AttachSFXSource(this GameObject gameObject)
        {
            var audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = AudioManager.sfxMixerGroup;
            return audioSource;
        }

        private static AudioSource AttachBGMSource(this GameObject gameObject)
        {
            var audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = AudioManager.bgmMixerGroup;
            return audioSource;
        }

        public static void SetSFXVolumeScale(float volumeScale)
        {
            var scale = Mathf.Clamp(volumeScale, 0.01f, 1.0f);
            // Converts a linear scale to decibels: 1 gives 0 dB and 0.5 about -6 dB. The 0.01
            // floor caps silence at -40 dB and avoids taking the log of zero.
            var newVolume = Mathf.Log10(scale) * 20;
            // The mixer must expose a parameter with this name for the change to apply.
            AudioManager.audioMixer.SetFloat("SFXVolume", newVolume);
        }

        public static void SetBGMVolumeScale(float volumeScale)
        {
            var scale = Mathf.Clamp(volumeScale, 0.01f, 1.0f);
            var newVolume = Mathf.Log10(scale) * 20;
            AudioManager.audioMixer.SetFloat("BGMVolume", newVolume);
        }

        public static void PlayBGM(string clipName)
        {
            var clip = Common.ResourceFactory.Load<AudioClip>(clipName);
            if (clip == null)
            {
                throw new Exception($"Could not find BGM audio clip: {clipName}");
            }

            AudioManager.bgmAudioSource.clip = clip;
            AudioManager.bgmAudioSource.loop = true;
            AudioManager.bgmAudioSource.Play();
        }

        public static void PlaySFX(string clipName, float volumeScale = 1.0f)
        {
            var clip = Common.ResourceFactory.Load<AudioClip>(clipName);
            if (clip == null)
            {
                UnityEngine.Debug.Log("Could not find SFX audio clip: " + clipName);
                return;
            }

            // PlayOneShot lets effects overlap on the one source, and volumeScale multiplies that
            // source's volume.
            AudioManager.sfxAudioSource.PlayOneShot(clip, volumeScale);
        }
    }
}
