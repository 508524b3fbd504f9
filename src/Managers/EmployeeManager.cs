/*
 * Keeps the hired employees and a pool of generated candidates, and books staff for offers. Once
 * DataManager has loaded, Start rebuilds the hired employees from saved data, and it also fills
 * the candidate pool, which is not saved. Booking takes two steps: IsFreeEmployees collects the
 * employees able to take a time span, and BookEmployees then books from that collected list, so it
 * must follow a successful check for the same span. Candidates get random names, icons and limits,
 * and their salary is derived from how high those limits sit in the configured ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Employees;
using Offers;
using Peoples;
using UnityEngine;
using Utils;
using Random = UnityEngine.Random;

namespace Managers
{
    public class EmployeeManager : MonoBehaviour
    {
        protected List<Employee> employees = new List<Employee>();
        /// <summary>
        /// Scratch result of the latest IsFreeEmployees call, read by BookEmployees.
        /// </summary>
        private List<Employee> freeEmployees = new List<Employee>();
        private List<Employee> employeesForHire = new List<Employee>();

        [SerializeField] private IconConfig animatorIcons;

        [Header("Generation")]
        [SerializeField] private int workersForHire;
        [SerializeField] private int minSalary;
        [SerializeField] private int maxSalary;
        [SerializeField] private int salaryDivider;

        [SerializeField] private int minTimeOnEvent;
        [SerializeField] private int maxTimeOnEvent;
        [SerializeField] private int timeDivider;

        [SerializeField] private int minEventsPerWeek;
        [SerializeField] private int maxEventsPerWeek;

        private DataManager dataManager;

        public List<Employee> OurEmployees => employees;
        public List<Employee> HireEmployees => employeesForHire;

        private void Start()
        {
            dataManager = DataManager.Instance;
            dataManager.SubscribeOnLoad(() =>
            {
                GenerateEmployeesFromSave();
            });

            for (int i = 0; i < workersForHire; i++)
            {
                employeesForHire.Add(CreateEmployee());
            }
        }

        public int GetEmployeesCount()
        {
            return employees.Count;
        }

        public void BookEmployees(int count, DateTime eventStart, DateTime eventEnd, Guid offerID)
        {
            // count must not exceed the employees collected by IsFreeEmployees, or the indexer
            // throws; after Shuffle, the first count entries are booked under offerID.
            freeEmployees.Shuffle();
            for (int i = 0; i < count; i++)
            {
                freeEmployees[i].Book(eventStart, eventEnd, offerID);
            }
        }

        public bool IsFreeEmployees(int count, DateTime eventStart, DateTime eventEnd)
        {
            // Rebuilt on every call, so a check for another span replaces the list BookEmployees
            // will use.
            freeEmployees = new List<Employee>();
            foreach (var employee in employees)
            {
                if (employee.CanBook(eventStart, eventEnd))
                {
                    freeEmployees.Add(employee);
                }
            }

            return freeEmployees.Count >= count;
        }

        public void HireEmployee(Employee worker)
        {
            employees.Add(worker);
            employeesForHire.Remove(worker);

            // Adds straight to the saved list, so the record is written at the next save, not now.
            dataManager.Employees.Add(worker.Data);
        }

        public void ReleaseOurEmployee(Employee worker)
        {
            employees.Remove(worker);

            dataManager.Employees.Remove(worker.Data);
        }

        public void ReleaseHireEmployee(Employee worker)
        {
            employeesForHire.Remove(worker);
            // A new candidate replaces the released one, keeping the pool size unchanged.
            employeesForHire.Add(CreateEmployee());
        }

        public void UpgradeWorkerTime(Employee worker)
        {
            // Adds 30 minutes; the 300 charge goes through the Budget setter, which may trigger
            // game over and, with saveOnChange, saves GameData.
            worker.Data.maxTimeOnEvent += 30;
            dataManager.Budget -= 300;
        }

        public void UpgradeWorkerEvents(Employee worker)
        {
            // Same path: one more event per week, for 200.
            worker.Data.eventsPerWeek += 1;
            dataManager.Budget -= 200;
        }

        private Employee CreateEmployee()
        {
            Employee employee = new Employee();
            var data = GenerateRandomEmployeeData();

            employee.SetData(data, animatorIcons.GetSpriteByID(data.iconID));
            return employee;
        }

        private Employee CreateEmployee(EmployeeData data)
        {
            Employee employee = new Employee();

            employee.SetData(data, animatorIcons.GetSpriteByID(data.iconID));
            return employee;
        }

        public EmployeeData GenerateRandomEmployeeData()
        {
            EmployeeData data = new EmployeeData();

            data.ID = Guid.NewGuid();

            PeopleData people = NamesGenerator.GenerateBasePeopleStats();
            
            data.fullname = people.name + " " + people.surname;

            var icon = animatorIcons.GetRandomIcon(people.sex);
            data.iconID = icon.id;

            // E.g. 60 to 180 in steps of 30 gives [60, 90, 120, 150, 180].
            var timeRange = GetRange(minTimeOnEvent, maxTimeOnEvent, timeDivider);
            // Random.Range with ints excludes the max, so every index up to Count - 1 can be drawn.
            data.maxTimeOnEvent = timeRange[Random.Range(0, timeRange.Count)];

            // So eventsPerWeek is drawn from minEventsPerWeek up to maxEventsPerWeek - 1 only.
            data.eventsPerWeek = Random.Range(minEventsPerWeek, maxEventsPerWeek);
            data.salary = CalculateSalary(data);

            return data;
        }

        public List<EmployeeData> GenerateRandomEmployeeDatas(int count)
        {
            List<EmployeeData> returnDatas = new List<EmployeeData>();

            for (int i = 0; i < count; i++)
            {
                returnDatas.Add(GenerateRandomEmployeeData());
            }

            return returnDatas;
        }

        public void GenerateEmployeesFromSave()
        {
            employees.Clear();

            foreach (var data in dataManager.Employees)
            {
                // Each Employee keeps the EmployeeData instance from the save list, so upgrades to
                // worker.Data change the saved records directly.
                employees.Add(CreateEmployee(data));
            }
        }

        /// <summary>
        /// Values from start in steps of divider while not past end, so end is included only when
        /// reached exactly: (100, 250, 100) gives [100, 200]. The result is empty when start &gt;
        /// end, and divider must be positive or the loop never ends.
        /// </summary>
        private List<int> GetRange(int start, int end, int divider)
        {
            List<int> timeRange = new List<int>();

            for (int i = start; i <= end; i += divider)
            {
                timeRange.Add(i);
            }

            return timeRange;
        }

        /// <summary>
        /// Averages how far the time and events limits sit within their ranges and takes that
        /// fraction of the salary steps. E.g. salaries 100 to 500 by 100 give 5 steps; time 120 in
        /// 60 to 180 gives 0.5 and events 3 in 1 to 5 gives 0.5, so the rate is 0.5 and ceil(5 ×
        /// 0.5) - 1 = 2 picks 300. A rate of 0 gives index -1, which is clamped to 0.
        /// </summary>
        private int CalculateSalary(EmployeeData data)
        {
            var salaryRange = GetRange(minSalary, maxSalary, salaryDivider);

            var timeRate = NormalizeValue(data.maxTimeOnEvent, minTimeOnEvent, maxTimeOnEvent);
            var eventsRate = NormalizeValue(data.eventsPerWeek, minEventsPerWeek, maxEventsPerWeek);

            var salaryRate = (timeRate + eventsRate);
            salaryRate = NormalizeValue(salaryRate, 0, 2);
            var salaryIndex = Mathf.Clamp((Mathf.CeilToInt((salaryRange.Count * salaryRate)) - 1), 0,
                salaryRange.Count - 1);
            return salaryRange[salaryIndex];
        }

        /// <summary>
        /// Maps min to 0 and max to 1; max must differ from min.
        /// </summary>
        private float NormalizeValue(float value, float min, float max)
        {
            return (value - min) / (max - min);
        }

        public void UnBookEmployee(Offer offer)
        {
            // Sent to every hired employee, whether booked for this offer or not, with the offer's
            // start and ID.
            OurEmployees.ForEach(x => x.UnBook(offer.StartTime, offer.GetData().ID));
        }
    }
}
