// BigNumber2 is the same arbitrary-size integer as BigNumber (its callers use the same members): one class, two names.
global using BigNumber2 = BigNumber;
