namespace Cylaza.Mediware.CAS.Core
{
    public class InfusionTransfusionDto
    {
    }
}
