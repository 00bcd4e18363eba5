/*
 * Plain data class holding a player's fbID, icon URL, name, last name and email.
 */
using Newtonsoft.Json;

public class PlayerModel {
    public string fbID;
    public string iconUrl;

    public string name;
    public string last_name;
    public string email;
}
