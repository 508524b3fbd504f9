/*
 * Fills an employee detail panel with salary, events per week and maximum time on an event.
 */
using UnityEngine;
using TMPro;
using Employees;

namespace UI.Employee
{
    public class WorkerDetails : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI timeOnEventText;
        [SerializeField]
        private TextMeshProUGUI eventsPerWeekText;
        [SerializeField]
        private TextMeshProUGUI salaryText;

        public void Init(EmployeeData data)
        {
            salaryText.text = $"{data.salary}$";
            eventsPerWeekText.text = data.eventsPerWeek.ToString();
            timeOnEventText.text = ConvertTimeToText(data.maxTimeOnEvent);
        }

        private string ConvertTimeToText(int time)
        {
            // Time is in minutes: 135 gives "02h 15m", each part padded to two digits.
            int hours = time / 60;
            int minutes = time % 60;

            return $"{hours:00}h {minutes:00}m";
        }
    }
}
