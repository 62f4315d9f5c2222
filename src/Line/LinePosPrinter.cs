/*
 * Lays out an invoice as fixed-width text lines and sends them, one by one, to a serial printer or
 * to a Windows printer, both behind IPrintLines. Print picks the target from
 * PosPrinterSettings.PrintToSerial. For serial output it calls PrintReport directly; for the
 * Windows printer it hands PrintReport to GenericTextWraper as a callback, which runs during that
 * object's construction. PrintReport writes the receipt in a fixed order: header, client, invoice
 * data, items, discounts, total, tax table or tax statement, payment, loyalty or card blocks,
 * staff, comment and footer. Failures are logged and rethrown by PrintReport, and Print turns them
 * into a false result.
 */
using EldaRex.Settings;
using NLog;
using PrinterDTO2;
using PrinterDTO2.Settings;
using System;

namespace EldaRex.Line
{
    public class LinePosPrinter
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly PrintInvoice _inv;
        private readonly PosPrinterSettings _printerSet;
        private readonly SettingsManager _settingsManager;
        /// <summary>
        /// Characters per printed line, used by every layout helper for both outputs; 42 unless
        /// overridden.
        /// </summary>
        private readonly int _width = 42;

        public LinePosPrinter(SettingsManager settingsManager, PrintInvoice inv)
        {
            // A width of 0 counts as not configured and keeps the default.
            if (settingsManager.SerialPrinterSettings.Width != 0) _width = settingsManager.SerialPrinterSettings.Width;
            _settingsManager = settingsManager;
            _printerSet = _settingsManager.PosPrinterSettings;
            _inv = inv;
        }

        internal bool Print()
        {
            try
            {
                if (_printerSet.PrintToSerial)
                {
                    using (var port = new SerialPrinterWraper(_settingsManager.SerialPrinterSettings))
                    {
                        PrintReport(port);
                    }
                }
                else
                {
                    // The using body is empty because the constructor has already printed the
                    // report through the PrintReport callback; the using block only disposes the
                    // font.
                    using (var port = new GenericTextWraper(_settingsManager.PosPrinterSettings, PrintReport, _settingsManager.SerialPrinterSettings))
                    {
                    }
                }

                // Reached only when no exception escaped; an exception from PrintReport is
                // rethrown to the catch below, which makes the result false.
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error Print - LinePosPrinter ");
                return false;
            }
        }

        /// <summary>
        /// Opens the port, writes every section, feeds blank lines, cuts the paper where possible
        /// and closes the port. Close runs on both the success path and the failure path, and a
        /// failure is rethrown so that Print reports false.
        /// </summary>
        private void PrintReport(IPrintLines port)
        {
            try
            {
                port.Open();
                // Alignment comes from a configured number cast to PrintAlign; a value that is not
                // Left, Center or Right makes PrintLineAligned print nothing for that line.
                foreach (var item in _printerSet.Header.Lines)
                    LinePrintHelper.PrintLineAligned(port, item, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.Header.Alingment);

                LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                PrintClient(port);

                // Firm name, address and VAT number appear only on B2B invoices and reuse the
                // header alignment.
                if (_inv is PrintB2BInvoice b2btype)
                {
                    LinePrintHelper.PrintLineAligned(port, b2btype.FirmName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.Header.Alingment);
                    LinePrintHelper.PrintLineAligned(port, b2btype.FirmAddress, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.Header.Alingment);
                    LinePrintHelper.PrintLineAligned(port, b2btype.FirmVatNumber, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.Header.Alingment);
                }

                LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                LinePrintHelper.GoToNextLine(port);

                // A StaffPrintLoc of 1 puts the staff line here under the header, and -1 puts it
                // near the end of the receipt. Any other value leaves it out.
                if (_printerSet.StaffPrint && _printerSet.StaffPrintLoc == 1)
                {
                    // Prefix and name are joined with no space here, unlike the placement near the
                    // end of the receipt.
                    LinePrintHelper.PrintLineAligned(port, _printerSet.StaffPrefix + _inv.StaffName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.StaffPrintAlign);
                }

                LinePrintHelper.PrintLineAligned(port, Localize.PosInvoiceNumber + _inv.Number, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);

                var left = Localize.PosInvoiceDate + _inv.InvDate.ToShortDateString();
                var right = Localize.PosInvoiceTime + _inv.InvDate.ToShortTimeString();
                // Date at the left and time at the right, padded to fill the line width.
                LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);

                foreach (PrintInvoiceItem item in _inv.Items)
                {
                    // Items of this type get a line with the quantity to two decimals and the unit
                    // on the left, and the unit price per unit on the right. For example, 1.5 with
                    // unit kg gives "1.50 kg", and the decimal separator follows the current
                    // culture. Other items print only the quantity, in its default format,
                    // followed by a quantity label.
                    if (item is QuabenixInvoiceItem)
                    {
                        string left1;
                        var unit = item.Unit;
                        if (_printerSet.PrintProductNumbers)
                            left1 = item.ProductNumber + " (" + item.Quantity.ToString("N2") + " " + unit + ")";
                        else
                            left1 = item.Quantity.ToString("N2") + " " + unit;

                        var right1 = string.Format(Localize.MoneyFormat, item.Price) + "/" + unit;
                        LinePrintHelper.PrintLeftAndRight(port, left1, right1, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    }
                    else if (_printerSet.PrintProductNumbers)
                        LinePrintHelper.PrintLineAligned(port, item.ProductNumber + " (" + item.Quantity + " " + Localize.PosQuantity + ")", _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    else
                        LinePrintHelper.PrintLineAligned(port, item.Quantity + " " + Localize.PosQuantity, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);


                    // May print the first part of a long product name as a line of its own and
                    // return only the rest, which then goes on the price line.
                    var left2 = TruncateText(item, port);
                    decimal suma;
                    if (_inv.Taxed)
                    {
                        // Ddv is a percentage. For example, a PriceSum of 10 and a Ddv of 22 give
                        // 10 + 10 × 0.22 = 12.20, and the decimal arithmetic gives the exact
                        // result.
                        suma = item.PriceSum + item.PriceSum * (item.Ddv / 100);
                    }
                    else
                    {
                        suma = item.PriceSum;
                    }

                    var right2 = string.Format(Localize.MoneyFormat, suma);
                    LinePrintHelper.PrintLeftAndRight(port, left2, right2, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                }

                LinePrintHelper.GoToNextLine(port);
                // The discount block, with its separator, appears only when at least one of the
                // two discounts is positive. Each discount line is printed only if its own amount
                // is positive.
                if (_inv.PopByProduct > 0 || _inv.TotalPopOnInvoice > 0)
                {
                    LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    if (_inv.PopByProduct > 0)
                    {
                        left = Localize.PosDiscountProduct;
                        right = string.Format(Localize.MoneyFormat, _inv.PopByProduct);
                        LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    }

                    if (_inv.TotalPopOnInvoice > 0)
                    {
                        left = Localize.PosDiscountInvoice;
                        right = string.Format(Localize.MoneyFormat, _inv.TotalPopOnInvoice);
                        LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    }
                }

                LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                left = Localize.PosTotalToPay;
                right = string.Format(Localize.MoneyFormat, _inv.Total);
                LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                LinePrintHelper.GoToNextLine(port);
                LinePrintHelper.GoToNextLine(port);

                if (_inv.Taxed)
                {
                    // Header row of the tax table, in four columns. At a width of 42, the first
                    // three columns are 10 characters each and the last takes the remaining 12.
                    LinePrintHelper.PrintTab(port, Localize.PosDDvStopnja, Localize.PosOsnova, Localize.PosDDV, Localize.PosSkupaj, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left, PrintAlign.Right, PrintAlign.Right, PrintAlign.Right);
                    // When Taxes is null, only the header row is printed.
                    if (_inv.Taxes != null)
                        foreach (var tax in _inv.Taxes)
                        {
                            // The rate is formatted with PercentFormat and then a percent sign is
                            // added.
                            var col1 = string.Format(Localize.PercentFormat, tax.TaxRate) + "%";
                            var col2 = string.Format(Localize.MoneyFormat, tax.TaxBase);
                            var col3 = string.Format(Localize.MoneyFormat, tax.TaxAmount);
                            var col4 = string.Format(Localize.MoneyFormat, tax.Total);
                            LinePrintHelper.PrintTab(port, col1, col2, col3, col4, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left, PrintAlign.Right, PrintAlign.Right, PrintAlign.Right);
                        }
                    LinePrintHelper.GoToNextLine(port);
                }
                else
                {
                    // Untaxed invoices get a three-line statement in place of the tax table.
                    LinePrintHelper.PrintLineAligned(port, Localize.NoDDVStatmentPart1, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    LinePrintHelper.PrintLineAligned(port, Localize.NoDDVStatmentPart2, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    LinePrintHelper.PrintLineAligned(port, Localize.NoDDVStatmentPart3, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    LinePrintHelper.GoToNextLine(port);
                }
                LinePrintHelper.PrintLineAligned(port, Localize.PaymentType + _inv.PaymentTypeName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                // The IBAN is printed after a blank line only when it is present.
                if (!string.IsNullOrEmpty(_inv.IBAN))
                {
                    LinePrintHelper.GoToNextLine(port);
                    LinePrintHelper.PrintLineAligned(port, _inv.IBAN, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left);
                }

                if (_inv is DaltatiaInvoice daltatia)
                {
                    // The loyalty block is printed only when the client id is above 1, so ids 1, 0
                    // and negative ids produce nothing.
                    if (daltatia.Bonuses.ClientID > 1)
                    {
                        LinePrintHelper.GoToNextLine(port);
                        LinePrintHelper.PrintLineAligned(port, daltatia.Bonuses.Heading, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        LinePrintHelper.PrintLineAligned(port, Localize.DaltatiaMember + daltatia.Bonuses.ClientName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        left = Localize.PointsBefore;
                        right = daltatia.Bonuses.PointsBefore.ToString("N0");
                        LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        left = Localize.PointsAfter;
                        right = daltatia.Bonuses.PointsAfter.ToString("N0");
                        LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        foreach (var line in daltatia.Bonuses.BonusLines)
                        {
                            LinePrintHelper.PrintLineAligned(port, line, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                            // A blank line follows every bonus line.
                            LinePrintHelper.GoToNextLine(port);
                        }
                    }
                }
                if (_inv is QuabenixInvoice quabenix)
                {
                    // As with the loyalty block, only client ids above 1 print the card block.
                    if (quabenix.ClientID > 1)
                    {
                        LinePrintHelper.GoToNextLine(port);
                        LinePrintHelper.PrintLineAligned(port, quabenix.Heading, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        LinePrintHelper.DrawLine(port, _width, '-', _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        LinePrintHelper.PrintLineAligned(port, Localize.QuabenixWorker + quabenix.ClientName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        LinePrintHelper.PrintLineAligned(port, Localize.CardNumber + quabenix.CardNumber, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        left = Localize.CreditBefore;
                        // Uses the current culture's currency format ("C2") instead of
                        // MoneyFormat.
                        right = quabenix.CreditBefor.ToString("C2");
                        LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        left = Localize.CreditAfter;
                        right = quabenix.CreditAfter.ToString("C2");
                        LinePrintHelper.PrintLeftAndRight(port, left, right, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);

                        if (quabenix.CompletedReservation != null)
                        {
                            LinePrintHelper.PrintLineAligned(port, Localize.QuabenixReservationClosed + quabenix.CompletedReservation.Id, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                            // For the closed reservation, a SelectedMeal of 4 prints the cold-meal
                            // label; any other value prints the meal label followed by the number.
                            LinePrintHelper.PrintLineAligned(port, Localize.ForDay + quabenix.CompletedReservation.ForDay.ToShortDateString() + Localize.QuabenixShift + quabenix.CompletedReservation.SelectedTime + " " + (quabenix.CompletedReservation.SelectedMeal == 4 ? Localize.QuabenixColdMeal : Localize.QuabenixMeal + " " + quabenix.CompletedReservation.SelectedMeal), _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        }

                        if (quabenix.AddedReservation != null)
                        {
                            LinePrintHelper.PrintLineAligned(port, Localize.QuabenixNewReservation + quabenix.AddedReservation.Id, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                            // For the new reservation, the cold-meal label is chosen when
                            // SelectedMeal is 5; other values print the meal label and the number.
                            LinePrintHelper.PrintLineAligned(port, Localize.ForDay + quabenix.AddedReservation.ForDay.ToShortDateString() + Localize.QuabenixShift + quabenix.AddedReservation.SelectedTime + " " + (quabenix.AddedReservation.SelectedMeal == 5 ? Localize.QuabenixColdMeal : Localize.QuabenixMeal + " " + quabenix.AddedReservation.SelectedMeal), _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                        }
                    }
                }
                if (_printerSet.StaffPrint && _printerSet.StaffPrintLoc == -1)
                {
                    var str = _printerSet.StaffPrefix + " " + _inv.StaffName;
                    // If the joined text would fill the whole width, the prefix and the name go on
                    // separate lines. At a width of 42, a 42-character joined string is split.
                    if (str.Length < _width)
                    {
                        LinePrintHelper.PrintLineAligned(port, str, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.StaffPrintAlign);
                    }
                    else
                    {
                        LinePrintHelper.PrintLineAligned(port, _printerSet.StaffPrefix, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.StaffPrintAlign);
                        LinePrintHelper.PrintLineAligned(port, _inv.StaffName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.StaffPrintAlign);
                    }
                }
                // The comment is word-wrapped over as many lines as it needs.
                if (!string.IsNullOrEmpty(_inv.Comment))
                    LinePrintHelper.PrintLineAlignedMulti(port, _inv.Comment, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                foreach (var item in _printerSet.Footer.Lines)
                    LinePrintHelper.PrintLineAligned(port, item, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, (PrintAlign)_printerSet.Footer.Alingment);

                // Feeds the configured number of blank lines without the per-line pause.
                LinePrintHelper.AddSpace(port, _settingsManager.SerialPrinterSettings.EndLines);
                LinePrintHelper.CutPaper(port, _settingsManager.SerialPrinterSettings.SelectedCutCode);
                port.Close();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here; the rethrow lets Print log the full
                // exception.
                Log.Error("Napaka pri tiskanju POS: " + ex.Message);
                port.Close();
                throw;
            }
        }

        /// <summary>
        /// Prints a client only when client printing is enabled, a client is present and its id is
        /// not 1. Firms get name, address, postal line and tax number. Other clients get first and
        /// last name. Names and address lines are word-wrapped.
        /// </summary>
        private void PrintClient(IPrintLines port)
        {
            if (_printerSet.PrintClient && _inv.Client != null && _inv.Client.ClientID != 1)
            {
                if (_inv.Client.IsFirm)
                {
                    LinePrintHelper.GoToNextLine(port);
                    LinePrintHelper.PrintLineAligned(port, Localize.ForClient, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    LinePrintHelper.PrintLineAlignedMulti(port, _inv.Client.Name, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    LinePrintHelper.PrintLineAlignedMulti(port, _inv.Client.Address, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    LinePrintHelper.PrintLineAlignedMulti(port, _inv.Client.PostNum + " " + _inv.Client.PostName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    LinePrintHelper.PrintLineAligned(port, Localize.TaxIdNumber + _inv.Client.TaxNumber, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                }
                else
                {
                    LinePrintHelper.GoToNextLine(port);
                    LinePrintHelper.PrintLineAligned(port, Localize.ForClient, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                    LinePrintHelper.PrintLineAlignedMulti(port, _inv.Client.FirstName + " " + _inv.Client.LastName, _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport);
                }
            }
        }

        /// <summary>
        /// The name may use about 70% of the line, truncated to a whole number: at a width of 42,
        /// 42 × 0.7 = 29.4 gives 29.
        /// </summary>
        private string TruncateText(PrintInvoiceItem item, IPrintLines port)
        {
            int maxLength = (int)(_width * 0.7);

            if (!_printerSet.TwoLinePrdName)
            {
                // With two-line names off, a long name is cut and padded with dots. For example, a
                // 35-character name becomes its first 26 characters followed by "...".
                return LinePrintHelper.TruncateText(item.ProductName, maxLength);
            }

            var index = 0;
            // Splits the name into words on whitespace.
            var splits = item.ProductName.Split();
            var collection = "";


            // Each pass adds one word's length to i, and the loop step adds 1 for the space. Words
            // are collected until that running total reaches maxLength, so the last word added may
            // run past it. Example with a maximum of 29 and word lengths 5, 6, 5, 4, 5, 6: i goes
            // 6, 13, 19, 24 and then 30, which stops the loop after five words.
            for (var i = 0; i < maxLength; i++)
            {
                i += splits[index].Length;
                collection += " " + splits[index];
                index++;
                // If every word has been collected, the whole name is returned and nothing extra
                // is printed.
                if (splits.Length <= index) return collection.TrimStart();
            }

            // The first part is printed at once, so it appears on its own line above the item's
            // price line.
            LinePrintHelper.PrintLineAligned(port, collection.TrimStart(), _width, _settingsManager.PosPrinterSettings.SlovenianCharSupport, PrintAlign.Left);
            var splitOwerflow = "";

            for (var i = index; i < splits.Length; i++)
            {
                splitOwerflow += " " + splits[i];
            }

            // The returned remainder keeps a leading space from the join.
            return splitOwerflow;
        }
    }
}
