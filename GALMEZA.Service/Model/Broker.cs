/*
 * Names a broker by code and name together with an integer level.
 */
namespace GALMEZA.Service.Model
{
    public class Broker
    {
        public int Level { get; set; }

        public string Code { get; set; }

        public string Name { get; set; } 
    }
}
