using System.Timers;


namespace Norvotor {
}
