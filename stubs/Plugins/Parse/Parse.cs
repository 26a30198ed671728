// Stand-in for the Parse SDK: no Parse service is reached.
namespace Parse
{
}
