/*
 * Declares an empty type whose only member is a parameterless constructor.
 */
namespace valvivex.CareMap.Presentation
{
    public class Signature
    {
        public Signature()
        {
            
        }
    }
}
