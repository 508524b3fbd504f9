/*
 * Shows a paid salary as a negative amount, with a minus sign before the number.
 */
using TMPro;
using UnityEngine;

namespace UI.Notification
{
    public class SalaryNotification : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI salaryText;

        public void SetInformation(int salary)
        {
            salaryText.text = "-" + salary.ToString();
        }
    }
}
