/*
 * Collects the neutrons clicked in a frame and gives control to the one nearest the cursor, so a
 * click on overlapping neutrons steers only one. The instance is reached through the static
 * singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class NeutronHandler : MonoBehaviour
{
        public static NeutronHandler singleton;

        private List<NeutronController> neutronsInCursorRange;

        private void Awake()
        {
            if (singleton == null)
            {
                // The first instance claims the slot; any later one destroys its own GameObject.
                singleton = this;
                neutronsInCursorRange = new List<NeutronController>();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void DestroySingleton()
        {
            // Clearing the static lets the instance in a reloaded scene claim it.
            singleton = null;
        }

        public void AddNeutronToRange(NeutronController neutron)
        {
            neutronsInCursorRange.Add(neutron);
        }

        void Update()
        {
            if (GameManager.s == null || GameManager.s.gameState != GameState.Game)
            {
                return;
            }

            // For neutrons at distances 1 and 3 from the cursor, the first is chosen; on equal
            // distances the earlier entry wins.
            if (neutronsInCursorRange.Count > 0)
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                float closestDistance = float.MaxValue;
                int closestIndex = 0;
                for (int i = 0; i < neutronsInCursorRange.Count; i++)
                {

                    float distance = Vector3.Distance(neutronsInCursorRange[i].transform.position, mousePosition);
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestIndex = i;
                    }
                }
                neutronsInCursorRange[closestIndex].SetControlling(true);
            }

            // Cleared on every update in the Game state, so a registration counts for one pick
            // only.
            neutronsInCursorRange = new List<NeutronController>();
        }
}
