/*
 * Unity entry component. On Start it checks achievements, rejects configuration or persistent data
 * whose version is not 1, applies saved d-pad settings, creates the state machine at the splash
 * state, starts audio and the store, and refreshes notifications. Update and FixedUpdate then
 * forward each frame to the state machine.
 */
using System;
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Proto.Notifications;
using PelroNia.Rockcrash.Proto.Social;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Splash;
using UnityEngine;
using PelroNia.Common.Integration;

namespace PelroNia.Rockcrash
{
    public class StartUp : MonoBehaviour
    {
        private StateMachine stateMachine;

        public void Start()
        {
            AchievementManager.CheckAchievements();

            // The version checks throw before the state machine is created, so the rest of setup
            // is skipped for unexpected data.
            if (GameData.Configuration.Version != 1)
            {
                throw new ArgumentException("Unexpected configuration version");
            }

            if (GameData.Persistent.Version != 1)
            {
                throw new ArgumentException("Unexpected persistent data version");   
            }
            
            // The large d-pad setting scales the controls by 1.5, otherwise by 1.
            DirectionPadControl.Instance.ScaleFactor = GameData.Persistent.UseLargeDPad ? 1.5f : 1f;
            DirectionPadControl.Instance.LeftHanded = GameData.Persistent.UseLeftHandedControls;
            DirectionPadControl.Instance.Transparency = GameData.Persistent.DPadTransparency;
            
            stateMachine = new StateMachine(new SplashState());

            ConfigureAudio();
            InitializeStore();

            NotificationManager.RefreshNotifications();
        }

        public void Update()
        {
            stateMachine.Update();
        }

        public void FixedUpdate()
        {
            stateMachine.FixedUpdate();
        }

        private void ConfigureAudio()
        {
            // Saved volumes are applied before the music starts, so it begins at the stored level.
            AudioManager.SetSFXVolumeScale(GameData.Persistent.SFXVolume);
            AudioManager.SetBGMVolumeScale(GameData.Persistent.BGMVolume);
            AudioManager.PlayBGM("Audio/BGM/Valo Music"); 
        }

        private void InitializeStore()
        {
            // A missing store interop is logged, and startup carries on without initializing the
            // store.
            if (UnityInterop.Store == null)
            {
                Debug.LogError("Store interop not initialized");    
            }
            else
            {
                GameData.Store.Initialize();
            }
        }
    }
}
