/*
 * Fills a detail panel with an employee's icon and full name and passes the data on to a worker
 * details view; the subclasses add their own buttons on top of these Init overloads.
 */
using Employees;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Employee
{
    public class EmployeeDetails : MonoBehaviour
    {
        [SerializeField] protected GameObject panel;
        [SerializeField] protected Image icon;
        [SerializeField] protected TMPro.TextMeshProUGUI nameText;
        [SerializeField] protected Button releaseButton;

        [SerializeField] protected WorkerDetails workerDetails;

        public void Show(bool v = true)
        {
            panel.SetActive( v );
        }

        public virtual void Init(EmployeeData data, Sprite sp)
        {
            icon.sprite = sp;
            nameText.text = data.fullname;
      
            workerDetails.Init( data );
        }

        public virtual void Init(EmployeeData data, Sprite sp, UnityAction onReleaseCallback)
        {
            icon.sprite = sp;
            nameText.text = data.fullname;

            // Clearing first keeps only the newest callback, since the same panel is reused for
            // different employees.
            releaseButton.onClick.RemoveAllListeners();
            releaseButton.onClick.AddListener( () =>
            {
                onReleaseCallback?.Invoke();
            } );

            workerDetails.Init( data );
        }

        /// <summary>
        /// Refreshes the name and worker details but leaves the icon and release button as they
        /// were.
        /// </summary>
        public virtual void UpdateData( EmployeeData data)
        {
            nameText.text = data.fullname;

            workerDetails.Init( data );
        }
        public virtual void UpdateData( EmployeeData data, Sprite sp)
        {
            Init( data, sp );
        }
    }
}
