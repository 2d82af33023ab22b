using UnityEngine;

/// <summary>
/// Ball spawner. The balls ask it whether the game is over, and stop their stuck check while it is.
/// </summary>
public class LosujKulki : MonoBehaviour {

    //od innego skryptu ustawiane
    public bool koniecGry;

    public bool CzyKoniec () {
        return koniecGry;
    }
}
