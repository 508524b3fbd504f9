/*
 * Persistent singleton that holds the loaded GameData and saves it. Each property setter writes
 * one field and, when saveOnChange is set, raises onDataUpdate; the listener added in Awake passes
 * the whole GameData to SaveManager.Save. Start loads the save, resolves the logo sprite, then
 * raises onDataLoaded, and SubscribeOnLoad lets other components wait for that. The list
 * properties hand out the live lists, so Add or Remove on them changes GameData without saving
 * until the next setter or Save call.
 */
using System;
using System.Collections.Generic;
using Costumes;
using Employees;
using Offers;
using Saver;
using UI.Notification;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using Object = System.Object;

namespace Managers
{
    public class DataManager : SingletonComponent<DataManager>
    {
        [SerializeField] private LogoConfig logoDB;
        /// <summary>
        /// When false, setters only change memory; Save, Init and InitTime still call
        /// SaveManager.Save.
        /// </summary>
        [SerializeField] private bool saveOnChange = true;
        private UnityEvent<GameData> onDataUpdate = new UnityEvent<GameData>();
        private UnityEvent<int> onBudgetChanged = new UnityEvent<int>();
        private UnityEvent<int> onRateChanged = new UnityEvent<int>();
        private UnityEvent onDataLoaded = new UnityEvent();

        private Sprite logo;
        private GameData data;
        private bool isLoaded = false;

        public int Budget
        {
            get => data.budget;
            set
            {
                data.budget = value;
                onBudgetChanged?.Invoke(value);
                // Game over fires after budget listeners see the new value but before the save.
                // E.g. a budget of 100 minus a 300 upgrade gives -200 and ends the game; exactly
                // zero also ends it.
                if (data.budget <= 0)
                {
                    GameManager.Instance.GameOver();
                }

                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public int EarnedMoney
        {
            get => data.earnedMoney;
            set
            {
                data.earnedMoney = value;

                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public int Rating
        {
            get => data.rating;
            set
            {
                data.rating = value;
                onRateChanged?.Invoke(value);

                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public string AgencyName
        {
            get => data.agencyName;
            set
            {
                data.agencyName = value;
                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public DateTime CurrentTime
        {
            get => data.currentTime;
            set
            {
                data.currentTime = value;
                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public DateTime GameStartTime
        {
            get => data.gameStartTime;
            set
            {
                data.gameStartTime = value;
                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public List<OfferData> Offers
        {
            get => data.offers;
            set
            {
                data.offers = value;
                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public List<CostumeData> Costumes
        {
            get => data.costumes;
            set
            {
                data.costumes = value;
                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public List<EmployeeData> Employees
        {
            get => data.employees;
            set
            {
                data.employees = value;
                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public int OfferSpawnerID
        {
            get => data.offerSpawnerID;
            set
            {
                data.offerSpawnerID = value;
                if (saveOnChange)
                {
                    onDataUpdate?.Invoke(data);
                }
            }
        }

        public Sprite Logo => logo;
        /// <summary>
        /// False until Init stores a logoID other than the GameData default; ResetProgress returns
        /// to that default.
        /// </summary>
        public bool HasAccount => data.logoID != "";

        private void Awake()
        {
            // Keeps this component, with its data and listeners, alive across scene loads such as
            // the reload in GameManager.ResetGame.
            DontDestroyOnLoad(this);

            onDataUpdate.AddListener(SaveManager.Save);
            onDataUpdate.AddListener(data => { Debug.Log("Saved"); });
        }

        private void Start()
        {
            data = SaveManager.Load();
            if (data.logoID != "")
            {
                // Find returns null when no logo has this id, and ?. then leaves logo null.
                logo = logoDB.logos.Find(x => x.id == data.logoID)?.icon;
            }

            // Set before the event is raised, so a callback that calls SubscribeOnLoad runs at
            // once instead of waiting for an event that has already fired.
            isLoaded = true;
            onDataLoaded?.Invoke();
        }

        public void Save()
        {
            SaveManager.Save(data);
        }

        /// <summary>
        /// Starts a fresh game by replacing the whole GameData, so offers are empty, offerSpawnerID
        /// is 1 and both times stay default until InitTime. The new data is saved at once, whatever
        /// saveOnChange is.
        /// </summary>
        public void Init(string logoID, string agencyName, int budget,
            int rating,
            List<CostumeData> costumes,
            List<EmployeeData> employees)
        {
            data = new GameData();

            data.logoID = logoID;
            data.agencyName = agencyName;
            data.budget = budget;
            data.rating = rating;
            data.costumes = costumes;
            data.employees = employees;


            logo = logoDB.logos.Find(x => x.id == data.logoID)?.icon;

            Save();
        }


        /// <summary>
        /// Writes into the existing data, so Init or a load must come first.
        /// </summary>
        public void InitTime(DateTime currentTime, DateTime gameStartTime)
        {
            data.currentTime = currentTime;
            data.gameStartTime = gameStartTime;

            Save();
        }

        public void ResetProgress()
        {
            // Replacing the events drops the reloaded scene's subscribers; onDataUpdate is kept, as
            // its SaveManager.Save listener comes from Awake, which does not run again.
            onDataLoaded = new UnityEvent();
            onRateChanged = new UnityEvent<int>();
            onBudgetChanged = new UnityEvent<int>();
            SaveManager.ResetProgress();

            // isLoaded stays true, so later SubscribeOnLoad callbacks run immediately against this
            // empty GameData.
            data = new GameData();
        }

        public void SubscribeOnBudgetChange(UnityAction<int> callback)
        {
            onBudgetChanged.AddListener(callback);
        }

        public void SubscribeOnRateChange(UnityAction<int> callback)
        {
            onRateChanged.AddListener(callback);
        }

        /// <summary>
        /// Runs the callback now if loading is done, otherwise once when Start raises onDataLoaded;
        /// a null callback is skipped on the immediate path.
        /// </summary>
        public void SubscribeOnLoad(UnityAction callback)
        {
            if (isLoaded)
            {
                callback?.Invoke();
                return;
            }

            onDataLoaded.AddListener(callback);
        }
    }
}
