/// <summary>
/// The garage's cars: the scene object names in the order GarageUI looks them up, and their prices
/// in the same order. Car 0 is given on the first run.
/// </summary>
public static class Vehicles
{
    public static string[] vehicle = { "Pickup_Truck", "SUV", "Saloon", "CopCar", "Coupe" };
    public static int[] price = { 0, 500, 1500, 3000, 6000 };
}
