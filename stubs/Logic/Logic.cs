// Blank placeholder of the logic assembly that the game downloads as the "assembly-csharp" bundle:
// the screens' logic is content from outside this code, so these components do nothing.
using UnityEngine;

public class MainViewLogic : MonoBehaviour {}
public class LevelViewLogic : MonoBehaviour {}
