/*
 * Fills one list row with an employee's icon, full name and salary and adds the given click
 * callback to its button.
 */
using Employees;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Employee
{
    public class EmployeeInfoButton : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI nameText;
        [SerializeField] private TextMeshProUGUI salaryText;
        [SerializeField] private Button button;

        public void Init( EmployeeData data, Sprite sp , UnityAction onClick)
        {
            icon.sprite = sp;
            nameText.text = data.fullname;
            salaryText.text = data.salary.ToString();
            // Adds without clearing, so each call stacks another listener on the same button.
            button.onClick.AddListener(onClick);
        }
    }
}
