/*
 * Callback signature that receives one InputData and returns nothing.
 */
namespace ZenleVio.Input
{
    public delegate void dele_getInputData(InputData inputData);
}
