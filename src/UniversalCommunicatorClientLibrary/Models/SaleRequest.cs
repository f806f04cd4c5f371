/*
 * JSON bodies of the Universal Communicator sale call. The request holds the company details,
 * items with whole-number quantity, money and VAT values, and the cash and card received; the
 * reply holds the receipt number, terminal, time and fiscal sign.
 */
using System;
using System.Collections.Generic;

namespace UniversalCommunicatorClientLibrary.Models;

public class SaleRequest
{
    public string CompanyInn;
    public string CompanyName;
    public string CompanyAddress;
    public SaleParams SaleParams;
}

public class SaleParams
{
    public List<SaleItem> Items;
    public long ReceivedCash;
    public long ReceivedCard;
}

public class SaleItem
{
    public string Name;
    public string Barcode;
    public string ClassCode;
    public long Amount;
    public long Price;
    public long Discount;
    public long Other;
    public long Vat;
    public long VatPercent;
}

public class SaleResponse
{
    public long ReceiptSeq;
    public string TerminalId;
    public DateTime DateTime;
    public string FiscalSign;
}
