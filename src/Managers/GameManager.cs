/*
 * Scene-level singleton that forwards costume, employee and offer actions to the three managers,
 * and notifications to NotificationManager. Accepting an offer is check-then-act: CanAcceptOffer
 * fills the employee manager's list of free staff, and AcceptOffer then books from that list under
 * the offer's ID. Salary is charged at each Calendar week end, and an exhausted budget reaches
 * GameOver through DataManager's Budget setter.
 */
using System.Collections.Generic;
using System.Linq;
using Costumes;
using Employees;
using Offers;
using UI.Notification;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Utils;

namespace Managers
{
    public class GameManager : SingletonComponent<GameManager>
    {
        [SerializeField] private CostumesManager costumeManager;
        [SerializeField] private EmployeeManager employeeManager;
        [SerializeField] private OffersManager offersManager;
        [SerializeField] private NotificationManager notificationManager;
        
        [SerializeField] private UnityEvent onGameOver;
        
        public List<Employee> OurEmployees => employeeManager.OurEmployees;
        public List<Employee> HireEmployees => employeeManager.HireEmployees;

        void Start()
        {
            // Salary is charged once per week end; the week value is not used.
            Calendar.Instance.SubscribeOnWeekEnded((week) =>
            {
                PaySalary();
            });
        }

        public bool CanAcceptOffer(Offer offerData)
        {
            if (offerData.OfferState != OfferState.Created)
            {
                return false;
            }

            // && stops early: if costumes are short, IsFreeEmployees does not run and the employee
            // manager keeps its previous free list.
            return 
                costumeManager.IsFreeCostumes(offerData.AnimatorsCount, offerData.StartTime, offerData.EndTime)
                && employeeManager.IsFreeEmployees(offerData.AnimatorsCount, offerData.StartTime, offerData.EndTime);
        }

        public void AcceptOffer(Offer offerData)
        {
            // Relies on a CanAcceptOffer call for this same offer just before, since BookEmployees
            // indexes the free list that call built.
            costumeManager.BookCostumes(offerData.AnimatorsCount, offerData.StartTime, offerData.EndTime, offerData.GetData().ID);
            employeeManager.BookEmployees(offerData.AnimatorsCount, offerData.StartTime, offerData.EndTime, offerData.GetData().ID);

            offersManager.AcceptOffer(offerData);
        }

        public void RejectOffer(Offer offerData)
        {
            offersManager.RejectOffer(offerData);
        }

        public void AddNewOffer(Offer offer)
        {
            offersManager.AddNewOffer(offer);
        }

        public List<(CostumeType, int)> GetCostumeByType()
        {
            return costumeManager.GetCostumeByType();
        }

        public void BuyCostume(CostumeType type)
        {
            costumeManager.BuyCostume(type);
        }

        public void SellCostume(CostumeType type)
        {
            costumeManager.SellCostume(type);
        }

        public void GenerateCostumesFromSave()
        {
            costumeManager.GenerateCostumesFromSave();
        }

        public void ReleaseOurWorker(Employee worker)
        {
            employeeManager.ReleaseOurEmployee(worker);
        }

        public void ReleaseHireWorker(Employee worker)
        {
            employeeManager.ReleaseHireEmployee(worker);
        }

        public void UpgradeEmployeeTime(Employee worker)
        {
            employeeManager.UpgradeWorkerTime(worker);
        }

        public void UpgradeEmployeeEvents(Employee worker)
        {
            employeeManager.UpgradeWorkerEvents(worker);
        }

        public void HireEmployee(Employee worker)
        {
            employeeManager.HireEmployee(worker);
        }

        public void GenerateEmployeesFromSave()
        {
            employeeManager.GenerateEmployeesFromSave();
        }
        
        public List<EmployeeData> GenerateEmployees(int amount)
        {
            return employeeManager.GenerateRandomEmployeeDatas(amount);
        }

        public List<CostumeData> GenerateCostumes(List<CostumeStartData> startData)
        {
            return costumeManager.GenerateCostumeDatas(startData);
        }

        public List<Offer> GetCreatedOffers()
        {
            return offersManager.GetCreatedOffers();
        }

        public List<Offer> GetAcceptedOffers()
        {
            return offersManager.GetAcceptedOffers();
        }

        public List<Offer> GetCompletedOffers()
        {
            return offersManager.GetCompletedOffers();
        }

        public void SendOrderNotification(Offer offer)
        {
            notificationManager.SendOfferCompletedNotification(offer);
        }

        [ContextMenu("PaySalary")]
        private void PaySalary()
        {
            // Float salaries are summed, then cut to int: 150.5 + 200.7 = 351.2 charges 351.
            var totalSalary = (int)OurEmployees.Sum(x => x.Data.salary);
            // Can end the game through the Budget setter before the notification below is sent.
            DataManager.Instance.Budget -= totalSalary;

            SendSalaryNotification(totalSalary);
        }
        
        public void GameOver()
        {
            // Raised by DataManager's Budget setter when the budget reaches zero or less.
            onGameOver.Invoke();
        }

        public void SendSalaryNotification(int salary)
        {
            notificationManager.SendSalaryNotification(salary);
        }
        
        public void CloseOffer(Offer offer)
        {
            offersManager.CloseOffer(offer);
        }

        /// <summary>
        /// Frees both costumes and staff booked for the offer.
        /// </summary>
        public void CancelOffer(Offer offer)
        {
            // The offer leaves the offer lists and saved data first; the unbook calls below still
            // read its start time and ID.
            offersManager.CancelOffer(offer);
            
            costumeManager.UnBookCostume(offer);
            employeeManager.UnBookEmployee(offer);
        }

        public void ResetGame()
        {
            DataManager.Instance.ResetProgress();
            // DataManager survives the reload. Components in the reloaded scene run Start again
            // and, because isLoaded stays true, read the emptied GameData at once.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
