namespace EldaRex {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Localize {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localize() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EldaRex.Localize", typeof(Localize).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Article101Statment {
            get {
                return ResourceManager.GetString("Article101Statment", resourceCulture);
            }
        }
        
        internal static string Article42Statment1 {
            get {
                return ResourceManager.GetString("Article42Statment1", resourceCulture);
            }
        }
        
        internal static string Article42Statment2 {
            get {
                return ResourceManager.GetString("Article42Statment2", resourceCulture);
            }
        }
        
        internal static string AvansInvoiceHeader {
            get {
                return ResourceManager.GetString("AvansInvoiceHeader", resourceCulture);
            }
        }
        
        internal static string BillCreditFromSoldStoreCredit {
            get {
                return ResourceManager.GetString("BillCreditFromSoldStoreCredit", resourceCulture);
            }
        }
        
        internal static string BillHeading {
            get {
                return ResourceManager.GetString("BillHeading", resourceCulture);
            }
        }
        
        internal static string BillNumber {
            get {
                return ResourceManager.GetString("BillNumber", resourceCulture);
            }
        }
        
        internal static string BillReversalEnum {
            get {
                return ResourceManager.GetString("BillReversalEnum", resourceCulture);
            }
        }
        
        internal static string BillStoreCreditSale {
            get {
                return ResourceManager.GetString("BillStoreCreditSale", resourceCulture);
            }
        }
        
        internal static string ByPaymentType {
            get {
                return ResourceManager.GetString("ByPaymentType", resourceCulture);
            }
        }
        
        internal static string ByPaymentTypeChanges {
            get {
                return ResourceManager.GetString("ByPaymentTypeChanges", resourceCulture);
            }
        }
        
        internal static string ByTurnoverType {
            get {
                return ResourceManager.GetString("ByTurnoverType", resourceCulture);
            }
        }
        
        internal static string CapturedInvoices {
            get {
                return ResourceManager.GetString("CapturedInvoices", resourceCulture);
            }
        }
        
        internal static string CardNumber {
            get {
                return ResourceManager.GetString("CardNumber", resourceCulture);
            }
        }
        
        internal static string CashAtEnd {
            get {
                return ResourceManager.GetString("CashAtEnd", resourceCulture);
            }
        }
        
        internal static string CashAtStart {
            get {
                return ResourceManager.GetString("CashAtStart", resourceCulture);
            }
        }
        
        internal static string CashDepositEnum {
            get {
                return ResourceManager.GetString("CashDepositEnum", resourceCulture);
            }
        }
        
        internal static string CashFromInvoicesEnum {
            get {
                return ResourceManager.GetString("CashFromInvoicesEnum", resourceCulture);
            }
        }
        
        internal static string CashPerUnit {
            get {
                return ResourceManager.GetString("CashPerUnit", resourceCulture);
            }
        }
        
        internal static string CashRegEndReport {
            get {
                return ResourceManager.GetString("CashRegEndReport", resourceCulture);
            }
        }
        
        internal static string CashRegisterEndSoldStoreCredit {
            get {
                return ResourceManager.GetString("CashRegisterEndSoldStoreCredit", resourceCulture);
            }
        }
        
        internal static string CashReport {
            get {
                return ResourceManager.GetString("CashReport", resourceCulture);
            }
        }
        
        internal static string CashReturnEnum {
            get {
                return ResourceManager.GetString("CashReturnEnum", resourceCulture);
            }
        }
        
        internal static string CashWithdrawalEnum {
            get {
                return ResourceManager.GetString("CashWithdrawalEnum", resourceCulture);
            }
        }
        
        internal static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        internal static string CouponValidFrom {
            get {
                return ResourceManager.GetString("CouponValidFrom", resourceCulture);
            }
        }
        
        internal static string CouponValidTo {
            get {
                return ResourceManager.GetString("CouponValidTo", resourceCulture);
            }
        }
        
        internal static string CreditAfter {
            get {
                return ResourceManager.GetString("CreditAfter", resourceCulture);
            }
        }
        
        internal static string CreditBefore {
            get {
                return ResourceManager.GetString("CreditBefore", resourceCulture);
            }
        }
        
        internal static string CreditMoveIntoNewYear {
            get {
                return ResourceManager.GetString("CreditMoveIntoNewYear", resourceCulture);
            }
        }
        
        internal static string CurrencySymbol {
            get {
                return ResourceManager.GetString("CurrencySymbol", resourceCulture);
            }
        }
        
        internal static string DayReport {
            get {
                return ResourceManager.GetString("DayReport", resourceCulture);
            }
        }
        
        internal static string DefaultStaffLinePrefix {
            get {
                return ResourceManager.GetString("DefaultStaffLinePrefix", resourceCulture);
            }
        }
        
        internal static string DeliveryNoteNumber {
            get {
                return ResourceManager.GetString("DeliveryNoteNumber", resourceCulture);
            }
        }
        
        internal static string FentetorPrinteLinePrintersNotSupported {
            get {
                return ResourceManager.GetString("FentetorPrinteLinePrintersNotSupported", resourceCulture);
            }
        }
        
        internal static string FentetorPrinter_PrintDayReport_By_Line_print_not_supported {
            get {
                return ResourceManager.GetString("FentetorPrinter_PrintDayReport_By_Line_print_not_supported", resourceCulture);
            }
        }
        
        internal static string FentetorPrinterDeprecated {
            get {
                return ResourceManager.GetString("FentetorPrinterDeprecated", resourceCulture);
            }
        }
        
        internal static string Discount {
            get {
                return ResourceManager.GetString("Discount", resourceCulture);
            }
        }
        
        internal static string Discounts {
            get {
                return ResourceManager.GetString("Discounts", resourceCulture);
            }
        }
        
        internal static string DoneBy {
            get {
                return ResourceManager.GetString("DoneBy", resourceCulture);
            }
        }
        
        internal static string EorPrefix {
            get {
                return ResourceManager.GetString("EorPrefix", resourceCulture);
            }
        }
        
        internal static string ForClient {
            get {
                return ResourceManager.GetString("ForClient", resourceCulture);
            }
        }
        
        internal static string ForDay {
            get {
                return ResourceManager.GetString("ForDay", resourceCulture);
            }
        }
        
        internal static string ForDayReport {
            get {
                return ResourceManager.GetString("ForDayReport", resourceCulture);
            }
        }
        
        internal static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        internal static string InvoiceNum {
            get {
                return ResourceManager.GetString("InvoiceNum", resourceCulture);
            }
        }
        
        internal static string InvoiceReversalEnum {
            get {
                return ResourceManager.GetString("InvoiceReversalEnum", resourceCulture);
            }
        }
        
        internal static string InvoicesIncuded {
            get {
                return ResourceManager.GetString("InvoicesIncuded", resourceCulture);
            }
        }
        
        internal static string InvType1Legend {
            get {
                return ResourceManager.GetString("InvType1Legend", resourceCulture);
            }
        }
        
        internal static string InvType1Short {
            get {
                return ResourceManager.GetString("InvType1Short", resourceCulture);
            }
        }
        
        internal static string InvType2Legend {
            get {
                return ResourceManager.GetString("InvType2Legend", resourceCulture);
            }
        }
        
        internal static string InvType2Short {
            get {
                return ResourceManager.GetString("InvType2Short", resourceCulture);
            }
        }
        
        internal static string InvType3Legend {
            get {
                return ResourceManager.GetString("InvType3Legend", resourceCulture);
            }
        }
        
        internal static string InvType3Short {
            get {
                return ResourceManager.GetString("InvType3Short", resourceCulture);
            }
        }
        
        internal static string InvType4Legend {
            get {
                return ResourceManager.GetString("InvType4Legend", resourceCulture);
            }
        }
        
        internal static string InvType4Short {
            get {
                return ResourceManager.GetString("InvType4Short", resourceCulture);
            }
        }
        
        internal static string InvTypeLegendHead {
            get {
                return ResourceManager.GetString("InvTypeLegendHead", resourceCulture);
            }
        }
        
        internal static string QuabenixColdMeal {
            get {
                return ResourceManager.GetString("QuabenixColdMeal", resourceCulture);
            }
        }
        
        internal static string QuabenixMeal {
            get {
                return ResourceManager.GetString("QuabenixMeal", resourceCulture);
            }
        }
        
        internal static string QuabenixNewReservation {
            get {
                return ResourceManager.GetString("QuabenixNewReservation", resourceCulture);
            }
        }
        
        internal static string QuabenixReservationClosed {
            get {
                return ResourceManager.GetString("QuabenixReservationClosed", resourceCulture);
            }
        }
        
        internal static string QuabenixShift {
            get {
                return ResourceManager.GetString("QuabenixShift", resourceCulture);
            }
        }
        
        internal static string QuabenixWorker {
            get {
                return ResourceManager.GetString("QuabenixWorker", resourceCulture);
            }
        }
        
        internal static string LocationPrefix {
            get {
                return ResourceManager.GetString("LocationPrefix", resourceCulture);
            }
        }
        
        internal static string DaltatiaMember {
            get {
                return ResourceManager.GetString("DaltatiaMember", resourceCulture);
            }
        }
        
        internal static string MoneyFormat {
            get {
                return ResourceManager.GetString("MoneyFormat", resourceCulture);
            }
        }
        
        internal static string MultiplictySymbol {
            get {
                return ResourceManager.GetString("MultiplictySymbol", resourceCulture);
            }
        }
        
        internal static string NoDDVStatment {
            get {
                return ResourceManager.GetString("NoDDVStatment", resourceCulture);
            }
        }
        
        internal static string NoDDVStatmentPart1 {
            get {
                return ResourceManager.GetString("NoDDVStatmentPart1", resourceCulture);
            }
        }
        
        internal static string NoDDVStatmentPart2 {
            get {
                return ResourceManager.GetString("NoDDVStatmentPart2", resourceCulture);
            }
        }
        
        internal static string NoDDVStatmentPart3 {
            get {
                return ResourceManager.GetString("NoDDVStatmentPart3", resourceCulture);
            }
        }
        
        internal static string PaymentType {
            get {
                return ResourceManager.GetString("PaymentType", resourceCulture);
            }
        }
        
        internal static string PercentFormat {
            get {
                return ResourceManager.GetString("PercentFormat", resourceCulture);
            }
        }
        
        internal static string PointsAfter {
            get {
                return ResourceManager.GetString("PointsAfter", resourceCulture);
            }
        }
        
        internal static string PointsBefore {
            get {
                return ResourceManager.GetString("PointsBefore", resourceCulture);
            }
        }
        
        internal static string PosAvansNumber {
            get {
                return ResourceManager.GetString("PosAvansNumber", resourceCulture);
            }
        }
        
        internal static string PosAvansNumberCompact {
            get {
                return ResourceManager.GetString("PosAvansNumberCompact", resourceCulture);
            }
        }
        
        internal static string PosCouponNum {
            get {
                return ResourceManager.GetString("PosCouponNum", resourceCulture);
            }
        }
        
        internal static string PosCouponTitle {
            get {
                return ResourceManager.GetString("PosCouponTitle", resourceCulture);
            }
        }
        
        internal static string PosCouponValue {
            get {
                return ResourceManager.GetString("PosCouponValue", resourceCulture);
            }
        }
        
        internal static string PosDDV {
            get {
                return ResourceManager.GetString("PosDDV", resourceCulture);
            }
        }
        
        internal static string PosDDvStopnja {
            get {
                return ResourceManager.GetString("PosDDvStopnja", resourceCulture);
            }
        }
        
        internal static string PosDiscountInvoice {
            get {
                return ResourceManager.GetString("PosDiscountInvoice", resourceCulture);
            }
        }
        
        internal static string PosDiscountProduct {
            get {
                return ResourceManager.GetString("PosDiscountProduct", resourceCulture);
            }
        }
        
        internal static string PosInvoiceDate {
            get {
                return ResourceManager.GetString("PosInvoiceDate", resourceCulture);
            }
        }
        
        internal static string PosInvoiceNumber {
            get {
                return ResourceManager.GetString("PosInvoiceNumber", resourceCulture);
            }
        }
        
        internal static string PosInvoiceNumberCompact {
            get {
                return ResourceManager.GetString("PosInvoiceNumberCompact", resourceCulture);
            }
        }
        
        internal static string PosInvoiceReturnNumber {
            get {
                return ResourceManager.GetString("PosInvoiceReturnNumber", resourceCulture);
            }
        }
        
        internal static string PosInvoiceReturnSourceNumber {
            get {
                return ResourceManager.GetString("PosInvoiceReturnSourceNumber", resourceCulture);
            }
        }
        
        internal static string PosInvoiceTime {
            get {
                return ResourceManager.GetString("PosInvoiceTime", resourceCulture);
            }
        }
        
        internal static string PosOsnova {
            get {
                return ResourceManager.GetString("PosOsnova", resourceCulture);
            }
        }
        
        internal static string PosQuantity {
            get {
                return ResourceManager.GetString("PosQuantity", resourceCulture);
            }
        }
        
        internal static string PosSkupaj {
            get {
                return ResourceManager.GetString("PosSkupaj", resourceCulture);
            }
        }
        
        internal static string PosStoreCreditNum {
            get {
                return ResourceManager.GetString("PosStoreCreditNum", resourceCulture);
            }
        }
        
        internal static string PosStoreCreditTitle {
            get {
                return ResourceManager.GetString("PosStoreCreditTitle", resourceCulture);
            }
        }
        
        internal static string PosStoreCreditValue {
            get {
                return ResourceManager.GetString("PosStoreCreditValue", resourceCulture);
            }
        }
        
        internal static string PosTotalReturned {
            get {
                return ResourceManager.GetString("PosTotalReturned", resourceCulture);
            }
        }
        
        internal static string PosTotalToPay {
            get {
                return ResourceManager.GetString("PosTotalToPay", resourceCulture);
            }
        }
        
        internal static string PresonalWithdrawalEnum {
            get {
                return ResourceManager.GetString("PresonalWithdrawalEnum", resourceCulture);
            }
        }
        
        internal static string PrintTextLineWrap____Could_not_fit_EOR_and_ZOI_in_space_given {
            get {
                return ResourceManager.GetString("PrintTextLineWrap____Could_not_fit_EOR_and_ZOI_in_space_given", resourceCulture);
            }
        }
        
        internal static string Products {
            get {
                return ResourceManager.GetString("Products", resourceCulture);
            }
        }
        
        internal static string ReportInvDiscountSum {
            get {
                return ResourceManager.GetString("ReportInvDiscountSum", resourceCulture);
            }
        }
        
        internal static string ReportPeriodHeader {
            get {
                return ResourceManager.GetString("ReportPeriodHeader", resourceCulture);
            }
        }
        
        internal static string ReportSum {
            get {
                return ResourceManager.GetString("ReportSum", resourceCulture);
            }
        }
        
        internal static string Services {
            get {
                return ResourceManager.GetString("Services", resourceCulture);
            }
        }
        
        internal static string SoalriReportStatus {
            get {
                return ResourceManager.GetString("SoalriReportStatus", resourceCulture);
            }
        }
        
        internal static string SolariReportCardNumber {
            get {
                return ResourceManager.GetString("SolariReportCardNumber", resourceCulture);
            }
        }
        
        internal static string SolariReportTitle {
            get {
                return ResourceManager.GetString("SolariReportTitle", resourceCulture);
            }
        }
        
        internal static string StockSumsFromPrefix {
            get {
                return ResourceManager.GetString("StockSumsFromPrefix", resourceCulture);
            }
        }
        
        internal static string StockSumsTitlePrefix {
            get {
                return ResourceManager.GetString("StockSumsTitlePrefix", resourceCulture);
            }
        }
        
        internal static string StockSumsToPrefix {
            get {
                return ResourceManager.GetString("StockSumsToPrefix", resourceCulture);
            }
        }
        
        internal static string StoreCreditReversal {
            get {
                return ResourceManager.GetString("StoreCreditReversal", resourceCulture);
            }
        }
        
        internal static string Sum {
            get {
                return ResourceManager.GetString("Sum", resourceCulture);
            }
        }
        
        internal static string SumString {
            get {
                return ResourceManager.GetString("SumString", resourceCulture);
            }
        }
        
        internal static string Tax76aSumHeader {
            get {
                return ResourceManager.GetString("Tax76aSumHeader", resourceCulture);
            }
        }
        
        internal static string Tax76aSumHeaderLine2 {
            get {
                return ResourceManager.GetString("Tax76aSumHeaderLine2", resourceCulture);
            }
        }
        
        internal static string TaxesByPaymentType {
            get {
                return ResourceManager.GetString("TaxesByPaymentType", resourceCulture);
            }
        }
        
        internal static string TaxIdNumber {
            get {
                return ResourceManager.GetString("TaxIdNumber", resourceCulture);
            }
        }
        
        internal static string TaxIdNumberTaxed {
            get {
                return ResourceManager.GetString("TaxIdNumberTaxed", resourceCulture);
            }
        }
        
        internal static string TaxSumHeader {
            get {
                return ResourceManager.GetString("TaxSumHeader", resourceCulture);
            }
        }
        
        internal static string TaxSumHeaderV2 {
            get {
                return ResourceManager.GetString("TaxSumHeaderV2", resourceCulture);
            }
        }
        
        internal static string TaxSumHeaderV3 {
            get {
                return ResourceManager.GetString("TaxSumHeaderV3", resourceCulture);
            }
        }
        
        internal static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        internal static string TurnOverByStaff {
            get {
                return ResourceManager.GetString("TurnOverByStaff", resourceCulture);
            }
        }
        
        internal static string TurnOverByStaffByInvoicedItems {
            get {
                return ResourceManager.GetString("TurnOverByStaffByInvoicedItems", resourceCulture);
            }
        }
        
        internal static string ZoiPrefix {
            get {
                return ResourceManager.GetString("ZoiPrefix", resourceCulture);
            }
        }
    }
}
