/*
 * Shows a rate-me prefab when a scene has been loaded enough times and enough hours have passed
 * since the last recorded time, keeping its state in PlayerPrefs. Start loads the saved time
 * offset and destroys the object if the prompt was disabled. Each level load then runs
 * ProcessRateme. DisableRateme sets the disabled flag permanently, and SetNextDisplay records the
 * time that the next wait starts from.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelbeVel.Rateme
{

    public  class RatemeHandler : WelbeVel.Common.Singleton<RatemeHandler>
    {
        public string ProductName;
        public GameObject Prefab;
        public string AndroidID;
        public string iOSGameID;
        public bool ShowRateButton, ShowNeverButton, ShowMaybeButton;
        public UnityEvent OnClose, OnShow;
        [HeaderAttribute("The amount of hours allowed to show again")]
        public float  ShowAgainTime;

        /// <summary>
        /// Holds game time carried over from earlier sessions. For example, a time recorded at 100
        /// s in a session that quits at 500 s gives an offset of 500. Twenty seconds into the next
        /// run, timeNow is 520, so 420 s have passed.
        /// </summary>
        private float offset;
        public bool WaitForInitialCycle;
        public bool UseGameTime = true;

        [HideInInspector]
        public List<RatemeTimeTable> TimeTables = new List<RatemeTimeTable>();

        public string Difference
        {
            get;
            private set;
        }

        void Start()
        {
            offset=PlayerPrefs.GetFloat("timeroffset", 0);
            AndroidID = Application.bundleIdentifier;
            ValidateRateme();
        }
        void OnValidate()
        {
            AndroidID = Application.bundleIdentifier;
        }

        internal void ShowGamePage()
        {
            DisableRateme();
            Application.OpenURL("market://details?id=" + AndroidID);
        }


        private void ValidateRateme()
        {
            if (IsDisabled())
            {
                // Once this runs, ProcessRateme and ShowNow return early through WillBeDestroyed.
                DestroyImmediate(gameObject);
            }
        }

        private void OnLevelWasLoaded()
        {
            if (WillBeDestroyed)
                return;
            ProcessRateme();
        }


        void ProcessRateme()
        {
            if (IsDisabled())
                return;
            if (!IsAllowedToDisplay())
                return;

            var name = Application.loadedLevelName;
            // SingleOrDefault throws if two tables share a scene name. If no table matches, it
            // yields null and nothing happens.
            var obj = TimeTables.SingleOrDefault(x => x.Name == name);

            if (obj == null)
                return;
            var index = TimeTables.IndexOf(obj);
            TimeTables[index].Count++;
            // If ShowAfterCount is 3, the prompt appears on the third load of that scene, and the
            // count then goes back to zero.
            if (TimeTables[index].Count >= TimeTables[index].ShowAfterCount)
            {
                ShowNow();
                TimeTables[index].Count=0;
            }
        }

        public void ShowNow()
        {
            if(WillBeDestroyed)
                return;
            Instantiate(Prefab);
            if(OnShow!=null)
                OnShow.Invoke();
        }

        internal void DisableRateme()
        {
            PlayerPrefs.SetInt("ratemeDisabled",1);
            ValidateRateme();
            if(OnClose!=null)
                OnClose.Invoke();
        }

        public bool IsDisabled()
        {
            return PlayerPrefs.GetInt("ratemeDisabled",0)==1;
        }


        void SetShowTimePrefs()
        {
            if (UseGameTime)
            {
                // Clearing offset keeps timeNow on the same scale as the raw Time.time stored
                // here.
                offset=0;
                PlayerPrefs.SetFloat("ratemedate",Time.time);
            }else
            {
                PlayerPrefs.SetString("ratemedate", DateTime.Now.ToString());
            }
        }

        public void SetNextDisplay()
        {
            SetShowTimePrefs();
            if(OnClose!=null)
                OnClose.Invoke();
        }

        bool IsAllowedToDisplay()
        {
            // With no recorded time, WaitForInitialCycle starts the first wait now. Without it,
            // the prompt is allowed at once.
            if (!PlayerPrefs.HasKey("ratemedate") && WaitForInitialCycle)
            {
                SetShowTimePrefs();
            }else if(!PlayerPrefs.HasKey("ratemedate")) {
                return true;
            }
            if (UseGameTime)
            {
                var prevTime = PlayerPrefs.GetFloat("ratemedate");
                var timeNow = Time.time + offset;
                // Converts seconds to hours. A gap of 7200 s gives 2.0, which is then compared
                // with ShowAgainTime.
                var diff = (timeNow - prevTime)/60/60;
                Difference = diff.ToString();
                return diff >= ShowAgainTime;
            }else
            {
                var prevTime = Convert.ToDateTime(PlayerPrefs.GetString("ratemedate"));
                var timeNow = DateTime.Now;
                // Truncates to whole hours, so 1.9 hours counts as 1 and a ShowAgainTime of 1.5
                // needs 2 full hours. Difference still keeps the fraction.
                int diff = (int)(timeNow - prevTime).TotalHours;
                Difference = (timeNow - prevTime).TotalHours.ToString();
                return diff >= ShowAgainTime;
            }
        }

        public void Reset()
        {
            PlayerPrefs.DeleteKey("ratemeDisabled");
            PlayerPrefs.DeleteKey("ratemedate");
            PlayerPrefs.DeleteKey("timeroffset");
        }

        void OnApplicationQuit()
        {
            if(UseGameTime)
                PlayerPrefs.SetFloat("timeroffset",Time.time+offset);
        }


       


    }
}
