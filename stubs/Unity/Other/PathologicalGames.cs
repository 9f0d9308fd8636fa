// Stand-in for the PathologicalGames TargetTracker types that src's vendored delegates name; they carry nothing.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public struct Target { }
    public class TargetList : List<Target> { }
    public class TargetTracker : MonoBehaviour { }
}
