/*
 * Declares an empty Security_BLL class in the ERP namespace.
 */
using Android.Database;
using BO;
using Android.Content;
using Android.Provider;
using Android.Net;

namespace ERP
{
    public class Security_BLL
    {
       

       
    }
}
