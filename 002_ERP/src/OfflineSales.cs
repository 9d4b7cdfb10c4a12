namespace ERP
{
}
