/*
 * Sends invoices, delivery notes, bills, coupons, store credits and several period reports to a
 * printer, choosing between graphical printing and line-based printing. The constructor loads both
 * settings objects through SettingsManager and may force the localisation culture. Each public
 * method then checks that the settings exist and picks a path from the by-lines flag, the
 * PrintToSerial setting and the printer name. On the graphical path it builds a disposable
 * document object and hands it to GraphicPrinter.Print. What happens when the graphical path is
 * not chosen differs by method: a line-based fallback, a logged false, or a
 * NotImplementedException. ClonePrintInvoice also sends an item-order document to every extra
 * printer listed in the settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using EldaRex.Graphic;
using EldaRex.Line;
using EldaRex.Settings;
using NLog;
using PrinterDTO2;

namespace EldaRex
{
    /// <summary>
    /// Keeps no per-call state: each method reads the two readonly fields and the settings they
    /// point to afresh, so one instance can serve repeated print calls.
    /// </summary>
    public class FentetorPrinter
    { 
        /// <summary>
        /// When true, the graphical branch of every routed method is skipped, whatever the printer
        /// settings say. That method's fallback runs instead: line printing, a false return, or an
        /// exception.
        /// </summary>
        private readonly bool _printByLines;
        /// <summary>
        /// Built once in the constructor from the two file paths. Every routed method null-checks
        /// both of its settings objects first. Some document and line classes receive the whole
        /// manager rather than only the POS settings.
        /// </summary>
        public readonly SettingsManager SettingsMng;
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// A printer counts as a generic text printer only when its name contains both filter
        /// strings; String.Contains compares ordinally and is case-sensitive. For example, "Generic
        /// / Text Only" contains both and is kept off the graphical path, while "Generic Thermal"
        /// contains only the first and prints graphically.
        /// </summary>
        private const string GenericPrinterFilter1 = "Generic";
        private const string GenericPrinterFilter2 = "Text";

        /// <summary>
        /// printByLines is fixed for the instance's lifetime; each settings path is handed to
        /// SettingsManager unchanged.
        /// </summary>
        public FentetorPrinter(string posPrinterSettingsPath, string serialPrinterSettingsPath,  bool printByLines = false)
        {
            _printByLines = printByLines;
            SettingsMng = new SettingsManager(posPrinterSettingsPath, serialPrinterSettingsPath);


            // The null-conditional lets missing POS settings skip this step silently. An unknown
            // culture name makes the CultureInfo constructor throw; the catch logs it and leaves
            // Localize.Culture as it was, so construction still succeeds.
            if (!String.IsNullOrEmpty(SettingsMng.PosPrinterSettings?.ForceCulture))
            {
                try
                {
                    Localize.Culture = new CultureInfo(SettingsMng.PosPrinterSettings.ForceCulture);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error FentetorPrinter - FentetorPrinter custom lang fail ");
                }
            }
        }
        
        /// <summary>
        /// Returns true only when the graphical path runs and GraphicPrinter.Print reports success.
        /// The checks run in this order: invoice type, copy counter, settings. Any failed check
        /// logs the reason and returns false without printing.
        /// </summary>
        public bool PrintInvoice(PrintInvoice inv, bool multiLine, bool printQuantities, bool twoLineCode, bool compact = false)
        {
            if (!(inv is ETaxInvoice))
            {
                Log.Error("Error PrintInvoice - FentetorPrinter Only EtaxInvoices allowed");
                return false;
            }
            // A copy counter of zero passes; only negative values are rejected.
            if((inv as ETaxInvoice).Copy < 0)
            {
                Log.Error("Error PrintInvoice - Invalid copy counter");
                return false;
            }
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
                {
                Log.Error("Error PrintInvoice - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            // The graphical path needs both by-lines printing and PrintToSerial to be off. For
            // example, with PrintToSerial true the method skips straight to the error log below,
            // even for a graphical printer name.
            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                // By De Morgan this is true unless the name contains both filters. A name with
                // neither filter, or only one of them, prints graphically.
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    // PosInvoiceCompact receives neither twoLineCode nor NoPaymentTypePrint, so
                    // those two options have no effect in compact mode.
                    if (compact)
                    {
                        using (var invt = new PosInvoiceCompact(inv as ETaxInvoice, multiLine, printQuantities))
                        {
                            var gp = new GraphicPrinter(SettingsMng.PosPrinterSettings, invt);
                            return gp.Print();
                        }
                    }
                    else
                    {
                        // The using block disposes the document as soon as Print returns, so Print
                        // must finish all use of the document before it returns.
                        using (var invt = new PosInvoice(inv as ETaxInvoice, multiLine, printQuantities, twoLineCode, SettingsMng.PosPrinterSettings.NoPaymentTypePrint))
                        {
                            var gp = new GraphicPrinter(SettingsMng.PosPrinterSettings, invt);
                            return gp.Print();
                        }
                    }
                }
            }
            // Reached for by-lines mode, serial mode, or a Generic+Text printer name; invoices
            // have no line-based fallback here.
            Log.Error("Error PrintInvoice - FentetorPrinter ETax printing requires graphical printer ");
            return false;
        }

        /// <summary>
        /// Same routing and fallback as PrintInvoice, but without the ETaxInvoice type check or the
        /// copy-counter check.
        /// </summary>
        public bool PrintDeliveryNote(PrintInvoice inv, bool multiLine, bool printQuantities, bool twoLineCode)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintDeliveryNote - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    // The as cast yields null when inv is any PrintInvoice other than an
                    // ETaxInvoice, and that null is what PosDeliveryNote receives.
                    using (var invt = new PosDeliveryNote(inv as ETaxInvoice, multiLine, printQuantities, twoLineCode))
                    {
                        var gp = new GraphicPrinter(SettingsMng.PosPrinterSettings, invt);
                        return gp.Print();
                    }
                }
            }
            Log.Error("Error PrintDeliveryNote - FentetorPrinter ETax printing requires graphical printer ");
            return false;
        }

        /// <summary>
        /// Graphical only. On the by-lines, serial or Generic+Text paths it throws
        /// NotImplementedException with a localized message instead of returning false, so callers
        /// on those configurations must catch it.
        /// </summary>
        public bool PrintDayReport(EndOfDayDto endOfDayDto, bool printServicePrdSum, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintDayReport - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }
            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var endOfDayPrint = new EndOfDayReport(endOfDayDto, printServicePrdSum, storeCredits))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, endOfDayPrint);
                        return pnt.Print();
                    }
                }
            }

            throw new NotImplementedException(Localize.FentetorPrinter_PrintDayReport_By_Line_print_not_supported);
        }

        /// <summary>
        /// Same routing as PrintDayReport, but the whole list of day DTOs goes to EndOfDayReport's
        /// list-taking constructor.
        /// </summary>
        public bool PrintDayReportRange(List<EndOfDayDto> endOfDayDtos, bool printServicePrdSum, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintDayReportRange - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var endOfDayPrint = new EndOfDayReport(endOfDayDtos, printServicePrdSum, storeCredits))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, endOfDayPrint);
                        return pnt.Print();
                    }
                }
            }

            throw new NotImplementedException(Localize.FentetorPrinter_PrintDayReport_By_Line_print_not_supported);
        }

        /// <summary>
        /// Routing here is inverted: the graphical case throws NotImplementedException with the
        /// deprecation message. By-lines, serial and Generic+Text configurations fall through to
        /// the line-based report.
        /// </summary>
        public bool PrintDayReportOld(BillDiary billDiary, TurnOverForDay turnOver, BillDiary byPayments,
            List<PosInvSummary> invoices, TaxSummary taxSummary, string staffName, bool printInvoices)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintDayReportOld - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines  && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    throw new NotImplementedException(Localize.FentetorPrinterDeprecated);
                }
            }

            // LineEndOfDayReport receives the whole SettingsManager and is not wrapped in using;
            // its Print result is returned directly.
            var lineReport = new LineEndOfDayReport(SettingsMng, billDiary, turnOver, byPayments, invoices, taxSummary, staffName);
            return lineReport.Print();
        }

     

        /// <summary>
        /// Once both settings objects exist, exactly one path is attempted. The graphical
        /// BillPrinter is used when routing allows it; otherwise LineBill prints through the
        /// settings manager.
        /// </summary>
        public bool CashRegisterPrint(PrintBill bill)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error CashRegisterPrint - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }
            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var billPrint = new BillPrinter(bill))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, billPrint);
                        return pnt.Print();
                    }
                }
            }

            // Fallback for by-lines mode, serial mode or a Generic+Text printer; its result is
            // returned unchanged.
            var lineBill =  new LineBill(SettingsMng, bill);
            return  lineBill.Print();
        }

        /// <summary>
        /// Follows the CashRegisterPrint pattern: the graphical MonthTaxes document when routing
        /// allows it, otherwise the line-based LineMonthTaxes.
        /// </summary>
        public bool PrintMonthTaxes(TaxesMonthSummery taxesMonth)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintMonthTaxes - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var taxesPrint = new MonthTaxes(taxesMonth))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, taxesPrint);
                        return pnt.Print();
                    }
                }
            }

            var lineReport = new LineMonthTaxes(SettingsMng, taxesMonth);
            return lineReport.Print();
        }

        /// <summary>
        /// Uses the standard routing, but InvoiceReturn is built from the whole settings manager
        /// rather than from the POS settings alone.
        /// </summary>
        public bool PrintInvoiceReturn(PrintInvoiceReturn inv)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintInvoiceReturn - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var invRet = new InvoiceReturn(SettingsMng, inv))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, invRet);
                        return pnt.Print();
                    }
                }
            }
            // Non-graphical configurations return false here without writing any log entry, unlike
            // PrintInvoice and PrintStoreCredit.
            return false;
        }

        /// <summary>
        /// The three tax summaries and the per-payment list are passed unchanged to StockSumsPrint.
        /// Non-graphical configurations throw NotImplementedException.
        /// </summary>
        public bool PrintStockReport(StockSummaryDto summaryDto, TaxPeriodSummary taxSummary, TaxPeriodSummary taxSummary2, 
            TaxPeriodSummary taxSummary76a, List<TaxPeriodByPaymentSummary> taxesByPayment)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintStockReport - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var stockPrint = new StockSumsPrint(summaryDto, taxSummary, taxSummary2, taxSummary76a, taxesByPayment))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, stockPrint);
                        return pnt.Print();
                    }
                }
            }
            throw new NotImplementedException(Localize.FentetorPrinteLinePrintersNotSupported);
        }

        /// <summary>
        /// Graphical only; StockStatusPrint wraps the DTO, and non-graphical configurations throw
        /// NotImplementedException.
        /// </summary>
        public bool PrintStatusReport(StockStatusPrintDto summaryDto)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintStatusReport - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var stockPrint = new StockStatusPrint(summaryDto))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, stockPrint);
                        return pnt.Print();
                    }
                }
            }
            throw new NotImplementedException(Localize.FentetorPrinteLinePrintersNotSupported);
        }

        /// <summary>
        /// Same shape as PrintStatusReport, built on the generic DTO and the
        /// GenericStockStatusPrint document.
        /// </summary>
        public bool PrintGenericStatusReport(GenericStockStatusPrintDto summaryDto)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintInvoicePrintGenericStatusReport - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }
            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var stockPrint = new GenericStockStatusPrint(summaryDto))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, stockPrint);
                        return pnt.Print();
                    }
                }
            }
            throw new NotImplementedException(Localize.FentetorPrinteLinePrintersNotSupported);
        }

        /// <summary>
        /// Graphical only; all seven inputs go unchanged to InvoiceReportPrint, and non-graphical
        /// configurations throw.
        /// </summary>
        public bool PrintInvoiceReport(InvoicesPeriodReport summaryDto, TaxPeriodSummary taxSummary, TaxPeriodSummary taxSummary2, 
            TaxPeriodSummary taxSummary76a, StaffPeriodSummary staffPeriodSummary, List<TaxPeriodByPaymentSummary> taxesByPayment, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintInvoiceReport - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var sumPrint = new InvoiceReportPrint(summaryDto, taxSummary, taxSummary2, taxSummary76a, staffPeriodSummary, taxesByPayment, storeCredits))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, sumPrint);
                        return pnt.Print();
                    }
                }
            }
            throw new NotImplementedException(Localize.FentetorPrinteLinePrintersNotSupported);
        }

        /// <summary>
        /// Takes the same parameters as PrintInvoiceReport and differs only in building an
        /// InvoiceReportPrintV2 document.
        /// </summary>
        public bool PrintInvoiceReportV2(InvoicesPeriodReport summaryDto, TaxPeriodSummary taxSummary, TaxPeriodSummary taxSummary2, 
            TaxPeriodSummary tax76aSummary, StaffPeriodSummary staffPeriodSummary, List<TaxPeriodByPaymentSummary> taxesByPayment, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintInvoiceReportV2 - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var sumPrint = new InvoiceReportPrintV2(summaryDto, taxSummary, taxSummary2, tax76aSummary, staffPeriodSummary, taxesByPayment, storeCredits))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, sumPrint);
                        return pnt.Print();
                    }
                }
            }
            throw new NotImplementedException(Localize.FentetorPrinteLinePrintersNotSupported);
        }

        /// <summary>
        /// Graphical only. The staff summary and the two tax summaries go unchanged to
        /// TurnOverSumPrint.
        /// </summary>
        public bool PrintTurnOverReport(TurnOverSummaryDto summaryDto, TaxPeriodSummary taxSummary, TaxPeriodSummary tax76aSummary,
            StaffPeriodSummary staffPeriodSummary)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintTurnOverReport - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var trPrint = new TurnOverSumPrint(summaryDto, taxSummary, tax76aSummary, staffPeriodSummary))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, trPrint);
                        return pnt.Print();
                    }
                }
            }
            throw new NotImplementedException(Localize.FentetorPrinteLinePrintersNotSupported);
        }



        /// <summary>
        /// Graphical only; the register-close DTO, the service-product flag and the store credits
        /// go unchanged to CashRegEndReport.
        /// </summary>
        public bool PrintCashRegEnd(CashRegisterEndDto cashRegisterEndDto, bool printServicePrdSum, List<StoreCreditSummaryByPaymentDto> storeCredits)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintCashRegEnd - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {

                    using (var creReport = new CashRegEndReport(cashRegisterEndDto, printServicePrdSum, storeCredits))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, creReport);
                        return pnt.Print();
                    }
                }
            }
            throw new NotImplementedException(Localize.FentetorPrinteLinePrintersNotSupported);
        }

        /// <summary>
        /// Uses the standard routing. Non-graphical configurations log an error and return false
        /// rather than throwing.
        /// </summary>
        public bool PrintStoreCredit(PrintStoreCredit storeCredit)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintStoreCredit - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var crePrint = new PosStoreCredit(SettingsMng, storeCredit))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, crePrint);
                        return pnt.Print();
                    }
                }
            }
            Log.Error("Error PrintStoreCredit - FentetorPrinter ETax printing requires graphical printer ");
            return false;
        }

        /// <summary>
        /// Prints the full invoice on the main printer, plus a PosItemOrder document on each
        /// printer named in AsyncPrinters. It applies the same invoice checks and routing as
        /// PrintInvoice. The result is true only if every printer reports success. With an empty
        /// AsyncPrinters list, only the main printer prints.
        /// </summary>
        public bool ClonePrintInvoice(PrintInvoice inv, bool multiLine, bool printQuantities, bool twoLineCode, bool compact = false, bool syncro=false)
        {
            if (!(inv is ETaxInvoice))
            {
                Log.Error("Error ClonePrintInvoice - FentetorPrinter Only EtaxInvoices allowed");
                return false;
            }
            if ((inv as ETaxInvoice).Copy < 0)
            {
                Log.Error("Error ClonePrintInvoice - Invalid copy counter");
                return false;
            }
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error ClonePrintInvoice - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }
            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {

                    // In syncro mode printers are handled one at a time. A false from one printer
                    // is recorded, but the remaining printers still print.
                    if (syncro)
                    {
                        var result = true;

                        // PrintTask completes before returning, so Wait only unwraps the result.
                        // An exception inside PrintTask surfaces here as an AggregateException,
                        // and the extra printers are then never reached.
                        var task = PrintTask(SettingsMng.PosPrinterSettings, inv, multiLine, printQuantities, twoLineCode, compact, SettingsMng.PosPrinterSettings.PrinterName);
                        task.Wait();

                        if (!task.Result)
                            result = false;

                        // Each entry is a printer name passed to GraphicPrinter. For example, if
                        // the main printer succeeds and one of two extra printers fails, all three
                        // still print and the method returns false.
                        foreach (var asyncPrinter in SettingsMng.PosPrinterSettings.AsyncPrinters)
                        {
                            var taskLine = PrintItemsTask(SettingsMng.PosPrinterSettings, inv, multiLine, printQuantities, twoLineCode, compact, asyncPrinter);

                            taskLine.Wait();
                            if(!taskLine.Result)
                                result = false;
                        }

                        return result;
                    }
                    else
                    {
                        // The main invoice task is always first in the list, followed by one
                        // item-order task per extra printer.
                        var tasks = new List<Task<bool>>
                        {
                            PrintTask(SettingsMng.PosPrinterSettings, inv, multiLine, printQuantities, twoLineCode,
                                compact, SettingsMng.PosPrinterSettings.PrinterName)
                        };

                        foreach (var asyncPrinter in SettingsMng.PosPrinterSettings.AsyncPrinters)
                        {
                            tasks.Add(PrintItemsTask(SettingsMng.PosPrinterSettings, inv, multiLine, printQuantities,
                                twoLineCode,
                                compact, asyncPrinter));
                        }

                        // WaitAll returns only after every task has finished. If any task faulted,
                        // it then throws an AggregateException and the next line is not reached.
                        Task.WaitAll(tasks.ToArray());
                        // All is true only when every task returned true, so a single failed
                        // printer makes the whole call return false.
                        return tasks.All(x => x.Result);
                    }


                }
            }
            Log.Error("Error ClonePrintInvoice - FentetorPrinter ETax printing requires graphical printer ");
            return false;
        }

        /// <summary>
        /// This method contains no await, so it runs to completion on the calling thread and
        /// returns an already-finished task; any exception is stored in that task. It passes the
        /// printer name to GraphicPrinter explicitly, unlike the public methods.
        /// </summary>
        private async Task<bool> PrintTask(PrinterDTO2.Settings.PosPrinterSettings settings, PrintInvoice inv, bool multiLine, bool printQuantities, bool twoLineCode, bool compact, string printer)
        {
            // Chooses the document the same way as PrintInvoice: compact drops twoLineCode and
            // NoPaymentTypePrint.
            if (compact)
            {
                using (var invt = new PosInvoiceCompact(inv as ETaxInvoice, multiLine, printQuantities))
                {
                    var gp = new GraphicPrinter(settings, invt, printer);
                    return gp.Print();
                }
            }
            else
            {
                using (var invt = new PosInvoice(inv as ETaxInvoice, multiLine, printQuantities, twoLineCode,
                    settings.NoPaymentTypePrint))
                {
                    var gp = new GraphicPrinter(settings, invt, printer);
                    return gp.Print();
                }
            }
        }

        /// <summary>
        /// Like PrintTask, this runs synchronously because it has no await. The PosItemOrder
        /// document takes no compact or NoPaymentTypePrint input, so the compact argument is
        /// ignored here.
        /// </summary>
        private async Task<bool> PrintItemsTask(PrinterDTO2.Settings.PosPrinterSettings settings, PrintInvoice inv,
            bool multiLine, bool printQuantities, bool twoLineCode, bool compact, string printer)
        {
            using (var invt = new PosItemOrder(inv as ETaxInvoice, multiLine, printQuantities,twoLineCode))
            {
                var gp = new GraphicPrinter(settings, invt, printer);
                return gp.Print();
            }
        }

        /// <summary>
        /// Uses the standard routing. PosCoupon receives the whole settings manager, and
        /// non-graphical configurations log an error and return false.
        /// </summary>
        public bool PrintCoupon(PrintCoupon toPrint)
        {
            if (SettingsMng.PosPrinterSettings == null || SettingsMng.SerialPrinterSettings == null)
            {
                Log.Error("Error PrintCoupon - FentetorPrinter PosPrinterSettings or SerialPrinterSettings is null ");
                return false;
            }

            if (!_printByLines && !SettingsMng.PosPrinterSettings.PrintToSerial)
            {
                if (!SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter1) || !SettingsMng.PosPrinterSettings.PrinterName.Contains(GenericPrinterFilter2))
                {
                    using (var couponPrint = new PosCoupon(SettingsMng, toPrint))
                    {
                        var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, couponPrint);
                        return pnt.Print();
                    }
                }
            }
            Log.Error("Error PrintCoupon - FentetorPrinter ETax printing requires graphical printer ");
            return false;
        }



        /// <summary>
        /// Bypasses the routing entirely: it checks neither the by-lines flag, nor PrintToSerial,
        /// nor the printer name, and it does not require the serial settings. It always prints
        /// graphically.
        /// </summary>
        public bool PrintSolariReport(PrintSolariReport toPrint)
        {
            if (SettingsMng.PosPrinterSettings == null)
            {
                Log.Error("Error PrintSolariReport - FentetorPrinter PosPrinterSettings  is null ");
                return false;
            }
            // Any exception raised while building or printing the report is logged and turned into
            // false. No other print method catches exceptions.
            try
            {
                using (var solariPrint = new SolariReport(SettingsMng, toPrint))
                {
                    var pnt = new GraphicPrinter(SettingsMng.PosPrinterSettings, solariPrint);
                    return pnt.Print();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error PrintSolariReport - FentetorPrinter ");
                return false;
            }

        }
    }
}
