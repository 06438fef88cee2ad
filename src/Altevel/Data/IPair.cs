/*
 * Exposes a key and a value as untyped objects, for pair-like types.
 */
namespace Altevel.Data
{
    public interface IPair
    {
        object GetKey();
        object GetValue();
    }
}
