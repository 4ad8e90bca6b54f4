using UnityEngine;
//Controls Dark object on the board, it moves and dies as the Light does
public class DarkMovement : LightMovement {
}
