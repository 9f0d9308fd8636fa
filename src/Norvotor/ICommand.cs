/*
 * Interface for objects exposing a single no-argument, no-result Perform operation.
 */
namespace Norvotor {
	public interface ICommand {
		void Perform();
	}
}
