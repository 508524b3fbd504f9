/*
 * Builds two lists of rows, one for the game manager's current employees and one for hire
 * candidates, and opens the matching detail panel when a row is clicked. Only one detail panel
 * shows at a time, because clicking a row in one list hides the other list's panel. The detail
 * callbacks call into the game manager and then rebuild the affected list, so the rows come from
 * the manager's collections after a change. Start caches the manager, so ShowPanel is expected
 * after Start has run.
 */
using Employees;
using Managers;
using UnityEngine;

namespace UI.Employee
{
    public class EmployeePanel : MonoBehaviour
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private EmployeeHiredDetails ourWorkersDetails;
        [SerializeField] private EmployeeHireDetails hireReadyDetails;

        [Header( "Generation" )]
        [SerializeField] private GameObject workerRow;
        [SerializeField] private Transform ourWorkerContainer;
        [SerializeField] private Transform hireWorkerContainer;

        private GameManager manager;

        private void Start()
        {
            manager = GameManager.Instance;
        }

        public void ShowPanel(bool v )
        {

            Sound.SoundController.Instance.Play( SoundType.UIClick );

            panel.SetActive( v );
            // The lists are rebuilt on every opening; closing also hides both detail panels so
            // none reappear stale on the next open.
            if ( v )
            {
                Generate();
            }

            if( !v )
            {
                ourWorkersDetails.Show( false );
                hireReadyDetails.Show( false );
            }
        }

        private void Generate()
        {
            GenerateOurWorkers();
            GenerateHireWorkers();
        }

        private void GenerateOurWorkers()
        {
            ResetContainer( ourWorkerContainer );
            // Each loop pass has its own employee variable, so every closure below acts on its own
            // row's employee.
            foreach ( var employee in manager .OurEmployees)
            {
                Instantiate( workerRow, ourWorkerContainer, false ).GetComponent<EmployeeInfoButton>()
                    .Init( employee.Data, employee.Icon, () =>
                    {
                        Sound.SoundController.Instance.Play( SoundType.UIClick );
                        hireReadyDetails.Show( false );
                        ourWorkersDetails.Show();
                        ourWorkersDetails.Init( employee.Data, employee.Icon, () =>
                         {
                             Sound.SoundController.Instance.Play( SoundType.UIClick );
                             manager.ReleaseOurWorker( employee );
                             ourWorkersDetails.Show( false );
                             // Only this list changes after a release, so the hire list is left as
                             // it is.
                             GenerateOurWorkers();
                         }, 
                         () => {
                             Sound.SoundController.Instance.Play( SoundType.UIClick );
                             manager.UpgradeEmployeeTime( employee );
                             // The panel stays open, and only its name and worker details are
                             // refreshed after an upgrade.
                             ourWorkersDetails.UpdateData( employee.Data );
                         }, 
                         () => {
                             Sound.SoundController.Instance.Play( SoundType.UIClick );
                             manager.UpgradeEmployeeEvents( employee );
                             ourWorkersDetails.UpdateData( employee.Data );
                         } );
                    } );
            }
        }

        private void GenerateHireWorkers()
        {
            ResetContainer( hireWorkerContainer );
            foreach ( var employee in manager.HireEmployees )
            {
                Instantiate( workerRow, hireWorkerContainer, false ).GetComponent<EmployeeInfoButton>()
                    .Init( employee.Data, employee.Icon, () =>
                    {
                        Sound.SoundController.Instance.Play( SoundType.UIClick );

                        ourWorkersDetails.Show( false);
                        hireReadyDetails.Show();
                        hireReadyDetails.Init( employee.Data, employee.Icon, () =>
                         {
                             // Rejecting a candidate drops it and a new one takes its place.
                             manager.ReleaseHireWorker( employee );
                             hireReadyDetails.Show( false );
                             GenerateHireWorkers();
                             Sound.SoundController.Instance.Play( SoundType.UIClick );
                         },
                         () => {
                             manager.HireEmployee( employee );
                             hireReadyDetails.Show( false );
                             // Hiring moves a candidate into the staff, so both lists are rebuilt.
                             Generate();
                             Sound.SoundController.Instance.Play( SoundType.UIClick );

                         } );
                    } );
            }
        }

        private void ResetContainer(Transform container)
        {
            // Unity destroys these objects at the end of the frame, so the old rows still exist
            // while new ones are being added.
            foreach ( Transform child in container )
            {
                Destroy( child.gameObject );
            }
        }

    }
}
