using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Other players and their cars: Facebook friends in the game and five random players, one shown
/// at a time with the cars the server rates for them. A selected car shows its rating and can be
/// rated.
/// </summary>
public class FriendsDialog : BasePopUpDialog
{
    public CarViewPanel carViewPrefab;
    public Transform carsContent;

    public Text playerNameText;
    public Text ratingText;
    public Text ratesCountText;
    public InputField commentInput;
    /// <summary>
    /// The rating controls, shown while a car is selected.
    /// </summary>
    public GameObject ratePanel;

    private readonly List<FBUserModel> _players = new List<FBUserModel>();
    private readonly List<CarViewPanel> _carPanels = new List<CarViewPanel>();
    private int _playerIndex = -1;
    private CarViewPanel _selectedCar;

    protected override void OnOpen(params object[] param)
    {
        playerNameText.text = string.Empty;
        ShowRating(null);
        base.OnOpen(param);

        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            SocialManager.ins.GetFriendsInGame(AddPlayers);
        }
        SocialManager.ins.Get5RandomUsers(AddPlayers);
    }

    /// <summary>
    /// Adds players not listed yet, leaving out the player himself; the first one is shown at once.
    /// </summary>
    private void AddPlayers(List<FBUserModel> users)
    {
        if (this == null || users == null)
        {
            return;
        }
        string ownId = als.Facebook_ID;
        foreach (var user in users)
        {
            if (user == null || string.IsNullOrEmpty(user.FacebookID) || user.FacebookID == ownId)
            {
                continue;
            }
            if (_players.Any(p => p.FacebookID == user.FacebookID))
            {
                continue;
            }
            _players.Add(user);
        }
        if (_playerIndex < 0 && _players.Count > 0)
        {
            ShowPlayer(0);
        }
    }

    public void NextPlayer()
    {
        if (_players.Count > 0)
        {
            ShowPlayer((_playerIndex + 1) % _players.Count);
        }
    }

    public void PreviousPlayer()
    {
        if (_players.Count > 0)
        {
            ShowPlayer((_playerIndex - 1 + _players.Count) % _players.Count);
        }
    }

    private void ShowPlayer(int index)
    {
        _playerIndex = index;
        var player = _players[index];
        playerNameText.text = player.Username;
        ClearCars();
        LoadCars(player.FacebookID, null);
    }

    /// <summary>
    /// Asks the server for the player's rated cars and lists them; selectGarageID picks the car to
    /// select again after a reload.
    /// </summary>
    private void LoadCars(string playerID, string selectGarageID)
    {
        SocialManager.ins.GetUserRates(playerID, rates =>
        {
            // An answer for a player no longer shown, or for a closed dialog, is dropped.
            if (this == null || CurrentPlayer() == null || CurrentPlayer().FacebookID != playerID)
            {
                return;
            }
            // GetUserCarRate reads these ratings.
            SocialManager.ins.userRates = new ProfileRates
            {
                userID = playerID,
                carsRates = rates != null && rates.Cars != null ? rates.Cars : new List<CarRate>(),
            };
            ClearCars();
            foreach (var carRate in SocialManager.ins.userRates.carsRates.Where(c => !string.IsNullOrEmpty(c.GarageID)))
            {
                var panel = Instantiate(carViewPrefab);
                panel.transform.SetParent(carsContent);
                panel.transform.localScale = Vector3.one;
                panel.dialog = this;
                panel.Init(new CarData { carID = CarIdOf(carRate.GarageID), GarageID = carRate.GarageID });
                panel.Deselect();
                _carPanels.Add(panel);
            }
            var toSelect = _carPanels.FirstOrDefault(p => p.carData.GarageID == selectGarageID) ?? _carPanels.FirstOrDefault();
            if (toSelect != null)
            {
                SelectCar(toSelect);
            }
        });
    }

    private FBUserModel CurrentPlayer()
    {
        return _playerIndex >= 0 && _playerIndex < _players.Count ? _players[_playerIndex] : null;
    }

    /// <summary>
    /// A garage ID is the car ID, '_' and a GUID.
    /// </summary>
    private static string CarIdOf(string garageID)
    {
        int separator = garageID.LastIndexOf('_');
        return separator > 0 ? garageID.Substring(0, separator) : garageID;
    }

    private void ClearCars()
    {
        _selectedCar = null;
        _carPanels.Clear();
        carsContent.Clear();
        ShowRating(null);
    }

    public void SelectCar(CarViewPanel panel)
    {
        foreach (var carPanel in _carPanels)
        {
            carPanel.Deselect();
        }
        _selectedCar = panel;
        panel.Select();
        ShowRating(SocialManager.ins.GetUserCarRate(panel.carData.GarageID));
    }

    private void ShowRating(CarRate carRate)
    {
        ratePanel.SetActive(_selectedCar != null);
        if (carRate == null || carRate.RatesCount() == 0)
        {
            ratingText.text = "-";
            ratesCountText.text = "0";
            return;
        }
        ratingText.text = carRate.CalculateRating().ToString("0.0");
        ratesCountText.text = carRate.RatesCount().ToString();
    }

    /// <summary>
    /// Posts the player's rating (1 to 5, with the comment typed) of the selected car, then reloads
    /// that player's ratings.
    /// </summary>
    public void RateSelectedCar(int rate)
    {
        var player = CurrentPlayer();
        if (_selectedCar == null || player == null)
        {
            return;
        }
        var userRate = new UserRate
        {
            rate = Mathf.Clamp(rate, 1, 5),
            commentatorName = als.nickname,
            commentatorID = als.Facebook_ID,
            comment = commentInput.text,
        };
        string garageID = _selectedCar.carData.GarageID;
        SocialManager.ins.RateCar(new PushRateModel(player.FacebookID, garageID, userRate), () =>
        {
            if (this == null)
            {
                return;
            }
            commentInput.text = string.Empty;
            LoadCars(player.FacebookID, garageID);
        });
    }

    /// <summary>
    /// Sends a game invite to friends who do not play yet.
    /// </summary>
    public void Invite()
    {
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            SocialManager.ins.Invite(count => Debug.Log("Invites sent : " + count));
        }
    }

    public override void BackButtonActions()
    {
        _dialogManager.Open<GarageSelectCarDialog>();
        Close();
    }
}
