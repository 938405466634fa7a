/*
 * Applies upgrades to the player object it sits on and keeps them across scenes in the static
 * activeUpgrades array, indexed by each pickup's upgradeIndex. Touching an object tagged "Upgrade"
 * plays the ItemRemover sound, applies that upgrade's effect, records its flag and destroys the
 * pickup. On Start, each recorded flag is applied again, so upgrades carry into the next scene
 * until PauseGame.LoadMenu clears the array. The Watering Can is applied without being recorded,
 * and indices 7 and 9 have no case.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Thirteen slots, indices 0 to 12. Because the array is static, it survives scene loads.
    /// </summary>
    public static bool[] activeUpgrades = new bool[13];

    // Start is called before the first frame update
    void Start()
    {
        // Effects are reapplied in index order. Venom Thorns runs after Chlorophyll Rounds, so
        // when both are held its fixed shootSpeed of 0.15 replaces the value that had 0.3 added.
        if (activeUpgrades[0])
        {
            activateCBullets();
        }
        if (activeUpgrades[1])
        {
            activatePlantsicide();
        }

        // Watering Can cant persist

        if (activeUpgrades[3])
        {
            activateVenomThorns();
        }
        if (activeUpgrades[4])
        {
            activateShovel();
        }
        if (activeUpgrades[5])
        {
            activateVineWrap();
        }
        if (activeUpgrades[6])
        {
            activateDepthCharge();
        }
        if (activeUpgrades[8])
        {
            activateBurrow();
        }
        if (activeUpgrades[10])
        {
            activateCellWall();
        }
        if (activeUpgrades[11])
        {
            activateTree();
        }
        if (activeUpgrades[12])
        {
            activateStunTrap();
        }

        // State variable to keep track of what the player has
        // Use that during start to activate upgrades
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Upgrade")
        {
            // Play item remover
            GameObject.Find("ItemRemover").GetComponent<AudioSource>().Play();

            // The pickup must carry ItemGenerator. An upgradeIndex with no case, such as 7, 9 or
            // anything above 12, applies nothing, but the pickup is still destroyed.
            switch (collision.gameObject.GetComponent<ItemGenerator>().upgradeIndex)
            {
                case 0:
                    // Chlorophyll Rounds

                    activateCBullets();
                    activeUpgrades[0] = true;

                    break;
                case 1:
                    // Plantsicide

                    activatePlantsicide();
                    activeUpgrades[1] = true;

                    break;
                // The Watering Can only refills health at pickup. Its flag stays false, so Start
                // never refills again.
                case 2:
                    // Watering Can

                    activateWateringCan();

                    break;
                case 3:
                    // Venom Thorns

                    activateVenomThorns();
                    activeUpgrades[3] = true;

                    break;
                case 4:
                    // Shovel

                    activateShovel();
                    activeUpgrades[4] = true;

                    break;
                case 5:
                    // Vine Wrap

                    activateVineWrap();
                    activeUpgrades[5] = true;

                    break;
                case 6:
                    // Depth Charge

                    activateDepthCharge();
                    activeUpgrades[6] = true;

                    break;
                case 8:
                    // Burrow

                    activateBurrow();
                    // Picking up Burrow fills the static burrowTimer to this component's
                    // burrowTime. Reapplying it in Start only re-enables the component.
                    Burrow.burrowTimer = GetComponent<Burrow>().burrowTime;
                    activeUpgrades[8] = true;

                    break;
                case 10:
                    // Cellular Wall

                    activateCellWall();
                    activeUpgrades[10] = true;

                    break;
                case 11:
                    // L Branch

                    activateTree();
                    activeUpgrades[11] = true;

                    break;
                case 12:
                    // Stun Trap

                    activateStunTrap();
                    activeUpgrades[12] = true;

                    break;
            }

            Destroy(collision.gameObject);
        }
    }

    private void activateCBullets()
    {
        // Chlorophyll Rounds
        GetComponent<PlayerShoot>().chlorophyllRounds = true;
        // Additive, so a second Chlorophyll pickup in the same scene adds another 0.3. Start
        // reapplies it only once.
        GetComponent<PlayerShoot>().shootSpeed += 0.3f;
    }
    private void activatePlantsicide()
    {
        // Plantsicide
        transform.GetChild(6).gameObject.SetActive(true);
    }
    private void activateWateringCan()
    {
        // Watering Can
        PlayerHealth.health = GetComponent<PlayerHealth>().maxHealth;
    }
    private void activateVenomThorns()
    {
        // Venom Thorns
        GetComponent<PlayerShoot>().venomThorns = true;
        // An assignment rather than an addition, so any earlier shootSpeed bonus is overwritten.
        GetComponent<PlayerShoot>().shootSpeed = 0.15f;
    }
    private void activateShovel()
    {
        // Shovel
        GetComponent<Burrow>().burrowTime += GetComponent<Burrow>().burrowTime * 0.3f;
        GetComponent<Burrow>().rechargeDivisor--;
        GetComponent<PlayerMove>().extraBurrowSpeed += 0.3f;
    }
    private void activateVineWrap()
    {
        // Vine Wrap
        transform.GetChild(5).gameObject.SetActive(true);
    }
    private void activateDepthCharge()
    {
        // Depth Charge
        GetComponent<Burrow>().depthCharge = true;
    }
    private void activateBurrow()
    {
        // Burrow
        GetComponent<Burrow>().enabled = true;
    }
    private void activateCellWall()
    {
        // Cellular Wall
        GetComponent<ActiveItem>().activeItem = 1;
    }
    private void activateTree()
    {
        // L Branch
        GetComponent<ActiveItem>().activeItem = 2;
    }
    private void activateStunTrap()
    {
        // Stun Trap
        GetComponent<ActiveItem>().activeItem = 3;
    }
}
