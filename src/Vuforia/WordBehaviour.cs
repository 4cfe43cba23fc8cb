/*
 * Empty concrete subclass; all behaviour comes from WordAbstractBehaviour.
 */
namespace Vuforia
{
    public class WordBehaviour : WordAbstractBehaviour
    {

    }
}
