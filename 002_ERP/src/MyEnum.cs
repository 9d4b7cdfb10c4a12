/*
 * Collects the app's named constants as enums nested in MyEnum, so callers refer to them as
 * MyEnum.Order.print, MyEnum.MasterType._customer and so on. Enums without explicit values number
 * from 0 in declaration order. Where a member is given a value, the members after it count on by
 * one from there. Inserting, removing or reordering a member therefore changes the number of every
 * later one, which matters wherever those numbers are stored or compared.
 */
namespace ERP
{
    public class MyEnum
    {
        /// <summary>
        /// Unnumbered, so department_setup is 0 and travelling_report is 17; the trailing comma
        /// after the last member is legal C#.
        /// </summary>
        public enum LT_Menu_List
        {
            department_setup,
            designation_setup,
            location_setup,
            user_setup,
            user_permission,
            current_location,
            current_location_ui,
            history_on_map,
            history_report,
            offline_location,
            current_loc_update,
            attendance_send,
            attendance_report,
            compability_check, 
            call_officer,
            location_service_off,
            travelling_entry,
            travelling_report,

        }

        /// <summary>
        /// Numbered from 0: sales_order is 0 and party_stock is 10.
        /// </summary>
        public enum PCL_Menu_List
        {
            sales_order,
            collection_report,
            sales_report,
            target_vs_sales_report,
            ledger_report,
            aging_report,
            party_dues_report,
            circular_marketing,
            call_head_office,
            sales_collection_dues,
            party_stock

            
        }

      
        public enum Security
        {
            user_create,
            menu_assign_to_profile,
            profile_assign_to_group,
            menu_assign_to_user,
            zone_access,
            user_access_report
        }

        /// <summary>
        /// Only sales_order is pinned to 1, so sales_report is 2, collection_report 3 and
        /// customer_ledger 9.
        /// </summary>
        public enum OrderReport
        {
            sales_order=1,
            sales_report,
            collection_report,
            invoice_challan,
            sales_target,
            target_vs_sales,
            collection_forcast,
            forecast_vs_collection,
            customer_ledger
        }
        public enum Order
        {
            new_order,
            all_order_view,
            invoice_pending,
            invoice_view,
            delivery_pending,
            delivery_view,
            print
        }

        public enum PCL_Menu_Sales_Order
        {
            new_sales_order,
            edit_sales_order,
            pending_for_approval,
            all_sales_order,
            sales_order_report,
            product_information
        }


        public enum PCL_Customer_Stock
        {
            party_stock_update,
            party_stock_report
        }
        /// <summary>
        /// Members are lowercase, so ToString() yields exactly "driving" or "walking"; driving is
        /// 0.
        /// </summary>
        public enum GoogleMap_Direction_Mode
        {
            driving,
            walking
        }

        

        /// <summary>
        /// Every member carries an explicit value from 1 to 18, so reordering these lines changes
        /// no number.
        /// </summary>
        public enum Dashboard
        {
            active = 1,
            delay_less = 2,
            delay_over = 3,
            not_found_today = 4,
            in_done = 5,
            in_pending = 6,
            out_done = 7,
            out_pending = 8,
            visit_done = 9,
            visit_not_done = 10,
            total_visit = 11,
            collection = 12,
            bill = 13,
            traveling = 14,
            task_single_own = 15,
            task_single_assign = 16,
            task_all = 17,
            tour = 18

        }

        /// <summary>
        /// sales and collection are pinned to 1 and 2 and the rest count on, so order is 3, cancel
        /// 6, target_sales 10 and mon_target_vs_col 19. MyStatic_Class._dashboard_order_group
        /// starts at 20, just past this range.
        /// </summary>
        public enum Dashboard_OR
        {
            sales=1,
            collection=2,
            order,
            invoice,
            delivery,
            cancel,
            coll_qty,
            coll_verify,
            coll_decline,
            target_sales,
            od_top_seller,
            od_top_collector,
            mon_top_seller,
            mon_top_collector,
            mon_top_product,
            mon_top_customer,
            mon_coll_target,
            mon_coll,
            mon_target_vs_col

        }

        public enum LT_Activity_Options
        {
            attendance,
            location_service_off,
            travellling,
            task_repot,
            task_report_own,
            visit_report,
            visit_report_shf,
            tour_report,
            bill_report,
            vehicle_report,
            collection_report,
            task_done,
            task_pending,
            task_single_own,
            task_single_assign,
            task_all
        }

        public enum Service
        {
            request,
            processing,
            completed,
            hold,
            option
        }
        /// <summary>
        /// Values 1 to 7 and 20 to 33 are used; 8 to 19 are left unassigned.
        /// </summary>
        public enum MasterType
        {
            _department=1,
            _location=2,
            _designation=3,
            _report_tracking=4,
            _officer=5,
            _bill_type=6,
            _sales_location=7,
            
            /// <summary>
            /// Restarts the numbering at 20; each later member is given its value explicitly,
            /// ending with _feed_type at 33.
            /// </summary>
            _product_type=20,
            _warehouse=21,
            _product_unit=22,
            _collection_mode=23,
            _invoice_type=24,
            _customer=25,
            _product=26,
            _report_sales=27,
            _customer_type=28,
            _flock_size=29,
            _tpec=30,
            _breed_type=31,
            _breed=32,
            _feed_type=33



        }
        /// <summary>
        /// Unnumbered: Dravelin is 0 and Team_Tracker is 5.
        /// </summary>
        public enum Module_List
        {
            Dravelin,
            Dravelin_Agro,
            Solar_Power_Limited,
            Human_Resources,
            Security,
            Team_Tracker            
        }
        /// <summary>
        /// Starts at 1, so default(CompanySetup), which is 0, names no member.
        /// </summary>
        public enum CompanySetup
        {
            customer_view_permission = 1,
            others = 2
        }
    }
}
