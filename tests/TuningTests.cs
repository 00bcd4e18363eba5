/*
 * Tunes the garage car through the tuning dialogs and checks both the spawned car and the pending
 * tuning that the cart prices, then pays for that cart or reverts it. Helpers open the garage and
 * the tuning menu, step into a part category or the vinyl picker, and return to the cart with two
 * back presses, waiting a fifth of a second after each so dialog changes finish. Private dialog
 * fields are read by reflection. The last tests load the city or use the garage and drive
 * hydraulics by keys, the HUD or direct calls, then check suspension angles, positions and lights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Tuning the garage car (parts, paint, vinyls, the cart), the car dressed from its data, driving
/// and the hydraulics.
/// </summary>
public class TuningTests : GameTest
{
    /// <summary>
    /// The last spawned car is the one on screen; Pending is the tuning being edited, which is not
    /// yet saved into the player's garage cars.
    /// </summary>
    private static CarSettings Car => CarManager.ins.lastSpawnedCar;
    private static CarTuningData Pending => ShopManager.ins.tunedCarData.tuning;
    /// <summary>
    /// Each cart line reads as product name and gold cost, as in "Rims 20".
    /// </summary>
    private static string[] CartLines() => ShopManager.ins.shopCart.Select(p => p.ProductName + " " + p.GoldCost).ToArray();
    /// <summary>
    /// Sets alpha to one, so colours compare by their RGB only.
    /// </summary>
    private static Color Rgb(Color c) => new Color(c.r, c.g, c.b, 1f);

    /// <summary>
    /// Reads a private instance field by name. A wrong name makes GetField return null and GetValue
    /// then throws a null reference; a wrong type fails the cast.
    /// </summary>
    private static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    private void Garage()
    {
        Boot();
        Opened<MainMenuDialog>().OpenGarage();
        Run(0.2f);
    }

    private void OpenTuning()
    {
        Garage();
        Opened<GarageSelectCarDialog>().OpenTuningDialog();
        Run(0.2f);
    }

    private static void City()
    {
        // Needs the main menu open, so it follows Boot. It waits for the City scene, then half a
        // second more before the car and HUD are used.
        Opened<MainMenuDialog>().OpenGarage();
        Run(0.2f);
        Opened<GarageSelectCarDialog>().OpenSelectLocationDialog();
        RunUntil(() => SceneManager.GetActiveScene().name == "City");
        Run(0.5f);
    }

    private static TuningDetailsDialog Details(TuningDetailStates state)
    {
        // Opens the parts dialog and switches to the given category; callers then step with Next
        // or Previous.
        Opened<TuningDialog>().OpenDetailsDialog();
        Run(0.2f);
        Opened<TuningDetailsDialog>().ChangeState(state);
        return Opened<TuningDetailsDialog>();
    }

    // Back from a category to the tuning menu, and on to the cart.
    private static ShopDialog Cart<T>() where T : BaseDialog
    {
        Opened<T>().BackButtonActions();
        Run(0.2f);
        Opened<TuningDialog>().BackButtonActions();
        Run(0.2f);
        return Opened<ShopDialog>();
    }

    private static void AddVinyl(string price)
    {
        Opened<TuningDialog>().OpenVinylsDialog();
        Run(0.2f);
        // Turns the car to its right side before opening the picker, so the vinyl lands on that
        // side.
        Opened<DecalsDialog>().Right();
        Opened<DecalsDialog>().OpenAddDialog();
        Run(0.2f);
        // Clicks the picker button whose price text matches; First throws if no button shows that
        // price.
        Object.FindObjectsOfType<AddNewDecalButton>().First(b => b.priceText.text == price).OnPointerClick(null);
        Run(0.2f);
    }

    [Theory]
    [InlineData(false, typeof(GarageSelectCarDialog))]
    [InlineData(true, typeof(ShopDialog))]
    public void LeavingTuningGoesThroughTheCartOnlyAfterAChange(bool change, Type next)
    {
        OpenTuning();
        if (change)
        {
            Details(TuningDetailStates.CURB_FEELERS).Next();
            Opened<TuningDetailsDialog>().BackButtonActions();
            Run(0.2f);
        }

        // In tuning, the garage camera orbits and the handbrake holds the car. The shop button
        // appears only after a part differs from the saved car, and Back then leads to the cart
        // instead of the car select.
        Assert.True(GarageCameraAnimations.ins.camOrbit.enabled);
        Assert.True(Car.GetComponent<EVP.VehicleController>().isEnabledHandbrake);
        Assert.Equal(change, Field<GameObject>(Opened<TuningDialog>(), "buttonShop").activeSelf);
        Opened<TuningDialog>().BackButtonActions();
        Run(0.2f);
        Assert.Contains(Object.FindObjectsOfType<BaseDialog>(), d => d.IsOpened && d.GetType() == next);
    }

    [Fact]
    public void NewRimsAndTyresGoOnTheCarAndIntoTheCart()
    {
        OpenTuning();
        var details = Details(TuningDetailStates.RIMS);
        details.Next();
        details.Next();
        details.ChangeState(TuningDetailStates.TIRES);
        details.Next();
        details.Next();
        Run(0.2f);

        // The starter car has no visor, so its part button hides, while the cooler button shows.
        Assert.False(Field<GameObject>(details, "detailVisor").activeSelf, "the car has no visor");
        Assert.True(Field<GameObject>(details, "detailCooler").activeSelf);
        // Two Next steps from the start put rim 2 on every wheel, with a tyre radius of 0.4.
        Assert.All(Car.wheelsAxis, w => Assert.Equal("Rim_2(Clone)", w.wheel.name));
        Assert.All(Car.wheelsAxis, w => Assert.Equal(0.4f, w.wheelCollider.radius));
        // Rims cost 20 and tyres 10, giving a total of 30 gold.
        Assert.Equal("30", Cart<TuningDetailsDialog>().totalCostText.text);
        Assert.Equal(new[] { "Rims 20", "Tires 10" }, CartLines());
    }

    [Fact]
    public void EachPartCategoryHasItsButtonAndThoseTheCarLacksAreHidden()
    {
        OpenTuning();
        Opened<TuningDialog>().OpenDetailsDialog();
        Run(0.2f);
        var details = Opened<TuningDetailsDialog>();
        var buttons = details.GetComponentsInChildren<ChangeDetailsTuningStateButton>();
        buttons.Single(b => b.state == TuningDetailStates.COOLERS).OnPointerClick(null);
        details.Next();

        // Six category buttons, none for visors. One Next on coolers gives 0, the first value past
        // the starting -1.
        Assert.Equal(6, buttons.Length);
        Assert.DoesNotContain(buttons, b => b.state == TuningDetailStates.VISORS);
        Assert.Equal(0, Pending.CoolerAir);
    }

    [Theory]
    [InlineData(TuningDetailStates.COOLERS, -1, 1)]
    [InlineData(TuningDetailStates.COOLERS, 3, -1)]
    [InlineData(TuningDetailStates.TIRES, -1, 2)]
    public void StepsThroughAPartWrapAtBothEnds(TuningDetailStates state, int steps, int expected)
    {
        OpenTuning();
        var details = Details(state);
        for (int i = 0; i < Math.Abs(steps); i++)
        {
            // Negative step counts press Previous and positive counts press Next.
            if (steps > 0) details.Next(); else details.Previous();
        }

        // Worked example: coolers start at -1, so one Previous wraps to the top value 1, and three
        // Next steps go to 0, 1 and back to -1. One Previous on tyres wraps to 2.
        Assert.Equal(expected, state == TuningDetailStates.COOLERS ? Pending.CoolerAir : Pending.TyreType);
    }

    [Theory]
    [InlineData(false, 1000, true)]
    [InlineData(false, 999, false)]
    [InlineData(true, 20, true)]
    public void TheRimDialogChargesTheRimOrSaysNotEnough(bool gold, int balance, bool bought)
    {
        OpenTuning();
        if (gold) Player.Gold = balance; else Player.Money = balance;
        Opened<TuningDialog>().OpenRimsDialog();
        Run(0.2f);
        var rims = Opened<BuyRimsDialog>();
        // The rim scale set on every tyre must be copied to the wheels when a rim is selected.
        Array.ForEach(Car.wheelsAxis, w => w.tire.rimScale = new Vector3(1.1f, 1.1f, 1.1f));
        rims.SelectRim(2);
        Assert.All(Car.wheelsAxis, w => Assert.Equal(w.tire.rimScale, w.wheel.transform.localScale));
        var views = Field<Transform>(rims, "_Content").GetComponentsInChildren<RimItemView>();
        // Rim 2 costs 1000 money or 20 gold.
        Assert.Equal(new[] { "500 10", "1000 20" }, views.Select(v => v.costMoneyText.text + " " + v.costGoldText.text));
        if (gold) rims.BuySelectedRimForGold(); else rims.BuySelectedRimForMoney();
        Run(0.2f);

        // Worked example: 1000 money or 20 gold buys rim 2 and empties the balance. With 999 money
        // nothing is charged, the saved rims stay 0 and the not-enough dialog opens.
        Assert.Equal(bought ? 0 : balance, gold ? Player.Gold : Player.Money);
        Assert.Equal(bought ? 2 : 0, Player.GarageCars[0].tuning.rimsID);
        Assert.Equal(!bought, Opened<NotEnoughDialog>() != null);
    }

    [Fact]
    public void PaintingTheBodyChangesItsColourAndFinishForNoGold()
    {
        OpenTuning();
        Opened<TuningDialog>().OpenPaintDialog();
        Run(0.2f);
        var paint = Opened<PaintCarDialog>();
        paint.materialTypes.First(m => m.colorType == ColorType.MATTE).OnPointerClick(null);
        var sliders = Field<ColorSlidersPanel>(paint, "colorSliders");
        // A hue of 1/3 is 120 degrees. With saturation 1 the body turns pure green at once, before
        // any purchase, and body paint costs 0 gold in the cart.
        sliders.SetHue(1f / 3f);
        sliders.SetSaturation(1f);

        Assert.Equal(Color.green, Car.body.sharedMaterial.color);
        var body = Pending.paintParams.Single(p => p.partType == CarPartType.BODY);
        Assert.Equal(ColorType.MATTE, body.colorType);
        Assert.Equal(Color.green, body.color);
        Assert.Equal("0", Cart<PaintCarDialog>().totalCostText.text);
        Assert.Equal(new[] { "Paint 0" }, CartLines());
    }

    [Fact]
    public void TheSelectorsPaintTheGlassAndTheRims()
    {
        OpenTuning();
        Opened<TuningDialog>().OpenPaintDialog();
        Run(0.2f);
        var paint = Opened<PaintCarDialog>();
        foreach (var part in new[] { CarPartType.GLASSES, CarPartType.RIMS })
        {
            // Each selector chooses the part that the sliders then paint; the body must keep its
            // own colour.
            paint.GetComponentsInChildren<SelectableElement>().Single(s => s.partType == part).OnPointerClick(null);
            Field<ColorSlidersPanel>(paint, "colorSliders").SetHue(1f / 3f);
            Field<ColorSlidersPanel>(paint, "colorSliders").SetSaturation(1f);
        }

        Assert.Equal(Color.green, Car.glass.sharedMaterial.color);
        Assert.Equal(Color.green, Car.wheelsAxis[0].wheel.rimMesh.sharedMaterial.color);
        Assert.NotEqual(Color.green, Car.body.sharedMaterial.color);
    }

    [Fact]
    public void AVinylFromThePickerIsDrawnRecolouredAndPriced()
    {
        OpenTuning();
        AddVinyl("10");
        var edit = Opened<EditDecalDialog>();
        edit.slidersPanel.SetSaturation(1f);
        edit.slidersPanel.SetBrightnes(1f);

        // The picker button priced 10 adds sprite 3 on the right side. Full saturation and
        // brightness must give pure red in both the data and the drawn decal, compared without
        // alpha. The camera sits at the right target because Right turned the view.
        var decal = Assert.Single(Pending.decals);
        Assert.Equal(3, decal.spriteID);
        Assert.Equal(DecalSide.RIGHT, decal.decalSide);
        Assert.Equal(Color.red, Rgb(decal.color));
        Assert.Equal(Color.red, Rgb(Assert.Single(Car.decalTransforms).decalChild.color));
        Assert.Equal(GarageCameraAnimations.ins.transformRightCameraTarget.position, GarageCameraAnimations.ins.camOrbit.transform.position);
        edit.BackButtonActions();
        Run(0.2f);
        Cart<DecalsDialog>();
        Assert.Equal(new[] { "Add Decal 10" }, CartLines());
    }

    [Theory]
    [InlineData("all, yes", 0)]
    [InlineData("all, no", 1)]
    [InlineData("edited", 0)]
    public void RemovingVinylsTakesThemOffTheCar(string which, int left)
    {
        OpenTuning();
        AddVinyl("5");
        if (which == "edited")
        {
            Opened<EditDecalDialog>().RemoveDecal();
        }
        else
        {
            Opened<EditDecalDialog>().BackButtonActions();
            Run(0.2f);
            Opened<DecalsDialog>().RemoveAllDecals();
            // Removing all vinyls asks first: Yes clears them and No keeps the one vinyl. Removing
            // from the edit dialog needs no confirmation. The data and the car's decals must
            // agree, and the vinyl dialog stays open.
            if (which == "all, yes") Opened<AreYouSureDialog>().Yes(); else Opened<AreYouSureDialog>().No();
        }
        Run(0.2f);

        Assert.Equal(left, Pending.decals.Count);
        Assert.Equal(left, Car.decalTransforms.Count);
        Assert.NotNull(Opened<DecalsDialog>());
    }

    [Theory]
    [InlineData(50, "pay", 1)]
    [InlineData(20, "pay", 1)]
    [InlineData(19, "pay", 0)]
    [InlineData(50, "revert", 0)]
    public void TheCartIsPaidInGoldOrReverted(int gold, string choice, int savedRims)
    {
        OpenTuning();
        Player.Gold = gold;
        Details(TuningDetailStates.RIMS).Next();

        var cart = Cart<TuningDetailsDialog>();
        if (choice == "pay") cart.Buy(); else cart.RevertCarAndCloseDialog();
        Run(0.2f);

        // Worked example: rim 1 costs 20 gold. With 50 gold paying leaves 30, and with 20 gold it
        // leaves exactly 0. With 19 gold the not-enough dialog opens and gold, saved rims and
        // pending rim 1 stay as they were. Reverting drops the pending rim back to 0 and returns
        // to the car select.
        bool left = choice == "revert" || savedRims == 1;
        Assert.Equal(savedRims == 1 ? gold - 20 : gold, Player.Gold);
        Assert.Equal(savedRims, Player.GarageCars[0].tuning.rimsID);
        Assert.Equal(left ? savedRims : 1, Pending.rimsID);
        Assert.Equal(left, Opened<GarageSelectCarDialog>() != null);
        Assert.Equal(!left, Opened<NotEnoughDialog>() != null);
    }

    [Fact]
    public void RemovingACartLineRevertsThatPartOnly()
    {
        Boot();
        var cars = Player.GarageCars;
        // The Cruiser is put in before the garage opens because it has visors, which the starter
        // car lacks. Assigning GarageCars writes the changed list back.
        cars[0].carID = "Cruiser";
        Player.GarageCars = cars;
        Opened<MainMenuDialog>().OpenGarage();
        Run(0.2f);
        Opened<GarageSelectCarDialog>().OpenTuningDialog();
        Run(0.2f);
        var details = Details(TuningDetailStates.RIMS);
        details.Next();
        details.ChangeState(TuningDetailStates.VISORS);
        details.Next();
        details.ChangeState(TuningDetailStates.WHEEL_ARCH);
        details.Next();
        var cart = Cart<TuningDetailsDialog>();

        foreach (var part in new[] { TuningDetailStates.RIMS, TuningDetailStates.VISORS })
        {
            // Removing a cart line reverts only its own part: the rims go back to 0 and the visor
            // hides, while the wheel arch stays at its price of 10.
            Object.FindObjectsOfType<ShopItemView>().First(v => v.product != null && v.product.id == part).RemoveTuning();
            Run(0.2f);
        }

        Assert.Equal(new[] { "Wheel Arch 10" }, CartLines());
        Assert.Equal("10", cart.totalCostText.text);
        Assert.Equal(0, Pending.rimsID);
        Assert.False(Car.visors[0].gameObject.activeSelf);
        Assert.True(Pending.wheelArch);
    }

    [Fact]
    public void ASavedTuningDressesTheGarageCarAtTheNextStart()
    {
        Boot();
        var cars = Player.GarageCars;
        cars[0].tuning = new CarTuningData
        {
            rimsID = 2, TyreType = 2, specialTuning = 0, CoolerAir = 1, wheelArch = true,
            paintParams = new List<CarPaintParam> { new CarPaintParam(CarPartType.BODY, ColorType.METALLIC, Color.red) },
            decals = new List<DecalData> { new DecalData("d1", 2, DecalSide.LEFT) },
        };
        // The tuning is saved before the restart, so the next start must dress the car from this
        // data alone.
        Player.GarageCars = cars;
        Restart();
        // The counter is hooked after the restart, so it sees only the garage opening, which must
        // change the car exactly once and spawn a single starter car.
        int changes = 0;
        CarManager.ins.OnCarChanged += () => changes++;

        Opened<MainMenuDialog>().OpenGarage();
        Run(0.2f);

        Assert.Equal(1, changes);
        Assert.Single(Object.FindObjectsOfType<CarSettings>(), c => c.name == "Starter(Clone)");
        Assert.All(Car.wheelsAxis, w => Assert.Equal("Rim_2(Clone)", w.wheel.name));
        Assert.All(Car.wheelsAxis, w => Assert.Equal(0.4f, w.wheelCollider.radius));
        Assert.True(Car.specialTuning[0].gameObject.activeSelf);
        // CoolerAir 1 shows only the second cooler. wheelArch shows the back arch and hides the
        // curb feelers.
        Assert.Equal(new[] { false, true }, Car.coolers.Select(c => c.gameObject.activeSelf));
        Assert.True(Car.backWheelArch.gameObject.activeSelf && !Car.curbFeelers.activeSelf);
        Assert.Equal(Color.red, Car.body.sharedMaterial.color);
        Assert.Equal("d1", Assert.Single(Car.decalTransforms).decalChild.data.uID);
        Assert.Equal(0f, Car.GetComponent<EVP.VehicleAudio>().engine.idleVolume);
        // The engine idle volume is zero in the garage. The shop's tuned data is a separate object
        // from the current car data, yet it holds the saved rims.
        Assert.NotSame(CarManager.ins.currentCarData, ShopManager.ins.tunedCarData);
        Assert.Equal(2, ShopManager.ins.tunedCarData.tuning.rimsID);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void InTheCityTheKeysWorkTheHydraulicsAndTheLights(bool hydraulicSound)
    {
        Boot();
        Player.hydraulicSound = hydraulicSound;
        City();
        var car = CarManager.ins.PlayerCarController;
        var lights = car.GetComponent<CarLights>();
        var front = car.frontSuspension[0].transform;

        Array.ForEach(new[] { KeyCode.Y, KeyCode.L, KeyCode.M, KeyCode.S }, Input.Press);
        bool heard = false, reversing = false;
        // Checked every frame, because the hydraulic sound only plays for a short time.
        Action listen = () => heard |= Object.FindObjectsOfType<AudioObject>().Any(a => a.source.clip == AudioManager.ins.sfxHydraulicUp);
        EngineLoop.FrameUpdated += listen;
        for (int i = 0; i < 4; i++)
        {
            EngineLoop.Step(FRAME);
            // The white reversing light may show on only some frames, so any frame counts.
            reversing |= lights.backWhiteLight.activeSelf;
        }
        EngineLoop.FrameUpdated -= listen;

        Assert.Equal(hydraulicSound, heard);
        Assert.True(reversing);
        // Unity reports a negative tilt wrapped into 300 to 360 degrees, so a value above 300
        // means the front dropped. After braking and one second, the front settles back at 5
        // degrees.
        Assert.True(front.localEulerAngles.x > 300f, "the front wheel drops first");
        Assert.True(lights.frontLigthsActive && lights.frontLight.activeSelf);
        Assert.Equal(-1200f, car.GetComponent<Rigidbody>().velocity.y, 1);
        Opened<GameplayControlDialog>().BrakeDown();
        Run(1f);
        Assert.True(lights.backRedLight.activeSelf);
        Assert.Equal(5f, front.localEulerAngles.x, 1);
    }

    [Fact]
    public void TheHudsHydraulicsButtonRaisesItsWheelAndStretchesItsCylinder()
    {
        Boot();
        City();
        var raise = Opened<GameplayControlDialog>().GetComponentsInChildren<EmulButton>().Single(b => b.key == KeyCode.Keypad8);
        var back = CarManager.ins.PlayerCarController.backSuspension;

        // Holding the Keypad8 HUD button for a second must move the first back wheel to -0.5 and
        // leave the second at 0, rounded to two places, with the first cylinder's scale at 1.
        raise.OnPointerDown(null);
        Run(1f);
        raise.OnPointerUp(null);

        Assert.Equal(new[] { -0.5f, 0f }, back.Select(b => (float)Math.Round(b.transform.localPosition.z, 2)));
        Assert.Equal(1f, back[0].transform.localScale.z, 1);
    }

    [Fact]
    public void ACarThatFallsIntoTheRespawnZoneIsPutBack()
    {
        Boot();
        City();
        var car = CarManager.ins.lastSpawnedCar;
        car.transform.position = new Vector3(5, -60, 5);
        car.GetComponent<Rigidbody>().velocity = Vector3.down * 30;

        // Calls the trigger directly with the car's collider. The car must return to the scene
        // controller's position with zero velocity.
        Object.FindObjectOfType<CarRespawner>().OnTriggerEnter(car.GetComponent<Collider>());

        Assert.Equal(GameSceneController.ins.transform.position, car.transform.position);
        Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
    }

    [Theory]
    [InlineData(DanceMoves.HOP_BACK, "LEFT RIGHT", "")]
    [InlineData(DanceMoves.HOP_LEFT, "LEFT", "RIGHT")]
    [InlineData(DanceMoves.HOP_RIGHT, "RIGHT", "LEFT")]
    public void AHopMoveBouncesItsWheels(DanceMoves move, string backSides, string frontSides)
    {
        Garage();
        var car = Car.GetComponent<BaseCarController>();

        car.Hop(move);
        Run(0.7f);

        // A back wheel counts as dropped when its local z is below -0.1, and a front wheel counts
        // when it is rotated at all; sides are joined in suspension order.
        Assert.Equal(backSides, string.Join(" ", car.backSuspension.Where(b => b.transform.localPosition.z < -0.1f).Select(b => b.side)));
        Assert.Equal(frontSides, string.Join(" ", car.frontSuspension.Where(f => f.transform.localRotation != Quaternion.identity).Select(f => f.side)));
    }

    [Fact]
    public void ABotKeepsItsFrontWheelsHoppingUntilStopped()
    {
        Garage();
        var bot = BotsManager.ins.InstantiateBot("bot_1", Vector3.zero, Quaternion.identity).GetComponent<BaseCarController>();
        var front = bot.frontSuspension[0].transform;

        bot.BotHoppingStartCoroutine();
        Run(0.5f);
        // An angle of 335 to 345 is a tilt of about 20 degrees the other way, wrapped. After
        // StopHopping and one second, the front wheel rests at 5 degrees.
        Assert.InRange(front.localEulerAngles.x, 335f, 345f);
        bot.StopHopping();
        Run(1f);
        Assert.Equal(5f, front.localEulerAngles.x, 1);
    }
}
