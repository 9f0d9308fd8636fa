using UnityEngine;

namespace Norvotor {
}
