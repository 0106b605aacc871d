using UnityEngine;

// Turns the skins preview as rotateCar turns the bike.
public class rotateSkins : rotateCar {
}
