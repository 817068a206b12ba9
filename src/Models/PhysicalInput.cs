/*
 * Model class whose only member is a parameterless constructor.
 */
namespace ZalriLor.Models
{
    public class PhysicalInput
    {
        public PhysicalInput()
        {
        }
    }
}
