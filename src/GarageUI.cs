/*
 * Runs the garage scene, where the player browses cars, buys locked ones and starts a race with
 * the chosen car. The counter index selects the car object that is shown, its entry in
 * Vehicles.price and its ownership flag in ScoreSystem. The arrow handlers move counter with
 * wraparound, showData refreshes the lock, price, Buy button and money text, and showCar swaps
 * which car object is active. Buying stores ownership and deducts the price through ScoreSystem,
 * and Play records counter in PlayerPrefs before loading the next scene.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
public class GarageUI : MonoBehaviour
{

    public static GarageUI instance;
    private GameObject[] vehicle = new GameObject[Vehicles.vehicle.Length];
    private UIButton lockIcon;
    private int counter = 0;
    private UITextInstance price;
    
    private UIButton buttonPlay, buttonBuy;
    private UITextInstance HUDMoney;

    void Awake()
    {
        instance = this;
    }

    // Accessors
    public static GarageUI getInstance()
    {
        return instance;
    }

    void Start()
    {
        // The order of these lookups fixes which index, and so which price and ownership key, each
        // car uses.
        vehicle[0] = GameObject.Find("Pickup_Truck");
        vehicle[1] = GameObject.Find("SUV");
        vehicle[2] = GameObject.Find("Saloon");
        vehicle[3] = GameObject.Find("CopCar");
        vehicle[4] = GameObject.Find("Coupe");
        // Only showCar runs here, so the lock, price and Buy button keep their Start defaults
        // until the first arrow press or purchase calls showData.
        showCar();

        var hudText = new UIText("arial", "arial.png");

        var hudMoney = hudText.addTextInstance("MONEY", 0.0f, 0.0f, 0.7f);
        hudMoney.setColorForAllLetters(Color.white);
        hudMoney.positionFromTopLeft(0.03f, 0.03f);

        HUDMoney = hudText.addTextInstance("" + ScoreSystem.getInstance().getUserPoints(), 0.0f, 0.0f, 0.55f);
        HUDMoney.setColorForAllLetters(Color.white);
        HUDMoney.positionFromTopLeft(0.09f, 0.03f);

        var buttonBack = UIButton.create("button_back.png", "button_back_over.png", 0, 0);
        buttonBack.positionFromBottomLeft(0.05f, 0.05f);		
        buttonBack.onTouchUpInside += back;

        buttonPlay = UIButton.create("button_play.png", "button_play_over.png", 0, 0);
        buttonPlay.positionFromBottomRight(0.05f, 0.05f);		
        buttonPlay.onTouchUpInside += onTouchUpInsidePlay;

        buttonBuy = UIButton.create("button_buy.png", "button_buy_over.png", 0, 0);
        // Play and Buy share the bottom-right spot. showLock hides Play, and showData shows Buy
        // only for a locked car the player can afford, so at most one of them is visible, and
        // neither is visible when the car is locked and too expensive.
        buttonBuy.positionFromBottomRight(0.05f, 0.05f);		
        buttonBuy.onTouchUpInside += buy;
        buttonBuy.hidden = true;

        lockIcon = UIButton.create("lock.png", "lock.png", 0, 0);
        lockIcon.positionFromCenter(-0.05f, 0.0f);

        // The placeholder amount is replaced with the selected car's price whenever showLock runs.
        price = hudText.addTextInstance("50000", 0.0f, 0.0f, 0.8f);
        price.setColorForAllLetters(Color.white);
        price.positionFromCenter(0.15f, 0.0f);

        lockIcon.hidden = true;
        price.hidden = true;

        var buttonLeft = UIButton.create("arrow_left.png", "arrow_left_over.png", 0, 0);
        buttonLeft.positionFromLeft(0.0f, 0.02f);		
        buttonLeft.onTouchUpInside += goLeft;

        var buttonRight = UIButton.create("arrow_right.png", "arrow_right_over.png", 0, 0);
        buttonRight.positionFromRight(0.0f, 0.02f);		
        buttonRight.onTouchUpInside += goRight;
    }

    void Update()
    {


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MainMenu");
        }



    }

    public void hideLock()
    {
        lockIcon.hidden = true;
        price.hidden = true;
        buttonPlay.hidden = false;
    }
    
    public void showLock()
    {
        lockIcon.hidden = false;
        price.hidden = false;
        buttonPlay.hidden = true;
        price.text = Vehicles.price[counter] + "";
    }

    public void onTouchUpInsidePlay(UIButton sender)
    {
         // The saved value is the same index used for Vehicles.price and for the ownership keys.
         PlayerPrefs.SetInt("PlayerCar", counter);
         Application.LoadLevel("ChoosePlayScene");
    }

    public void back(UIButton sender)
    {
        Application.LoadLevel("MainMenu");
    }

    public void buy(UIButton sender)
    {
        // Ownership is saved before points are taken. saveUserPoints adds its argument, so the
        // negated price subtracts it. showData then treats the car as owned, hides the lock and
        // Buy, and refreshes the money text.
        ScoreSystem.getInstance().saveCar(counter);
        ScoreSystem.getInstance().saveUserPoints(-Vehicles.price[counter]);

        showData();

    }
    public void goLeft(UIButton sender)
    {
        // Left from index 0 wraps to the last car, for example index 4 when Vehicles.vehicle has
        // five entries; goRight wraps the other way.
        if (counter == 0)
        {
            counter = Vehicles.vehicle.Length - 1;
        }
        else {
            counter--;
        }
        showData();
        showCar();
    }

    public void goRight(UIButton sender)
    {
        if (counter == Vehicles.vehicle.Length - 1)
        {
            counter = 0;
        }
        else
        {
            counter++;
        }
        showData();
        showCar();
    }

    public void showData()
    {
        // A stored flag of 0 means locked; 0 is also what getCar returns for a car that was never
        // saved.
        if (ScoreSystem.getInstance().getCar(counter) == 0)
        {
            showLock();
        }
        else
        {
            hideLock();
        }

        if (ScoreSystem.getInstance().getCar(counter) == 0 && ScoreSystem.getInstance().getUserPoints() >= Vehicles.price[counter])
        {
            buttonBuy.hidden = false;
        }
        else
        {
            buttonBuy.hidden = true;
        }

        HUDMoney.text = "" + ScoreSystem.getInstance().getUserPoints();
    }

    public void showCar()
    {
        // Every car is switched off first, so only the car at counter is left active.
        for (int i = 0; i < vehicle.Length; i++)
        {
            if (vehicle[i].activeInHierarchy)
            {
                vehicle[i].SetActive(false);
            }
        }
        vehicle[counter].gameObject.SetActive(true);
    }
}
